/*
 * Shows the given image above a marquee progress bar and places the window at the centre of its
 * screen.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EasySelfExtract {
    public partial class SplashScreenForm : Form {
        public SplashScreenForm(Image splashImage) {
            InitializeComponent();
            pictureBoxSplash.Image = splashImage;

            var screen = Screen.FromControl(this).Bounds;
            Point location = new Point(0, 0);
            // Centre of the screen minus half the form size: a 1920x1080 screen at (0,0) and a
            // 700x250 form give (610, 415).
            location.Offset(screen.Width / 2, screen.Height / 2);
            location.Offset(screen.X, screen.Y);
            location.Offset(-this.Width / 2, -this.Height / 2);
            this.Location = location;
        }
    }
}
