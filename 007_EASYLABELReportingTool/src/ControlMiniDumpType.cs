/*
 * Shows every MiniDumpType value except Normal as a checkbox and keeps the boxes in step with one
 * stored flag combination. The constructor and the Type setter push the stored value onto the
 * boxes through UpdateCheckBoxes. A user click goes the other way: the ItemCheck handler builds
 * the new combination and lets TypeChange subscribers see or overwrite it. It then stores what
 * they leave and makes the boxes match. Setting Type from code raises no TypeChange.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EASYLABELReportingTool
{
    public class ControlMiniDumpType : UserControl
    {
        public delegate void MiniDumpTypeChangeEventHandler(
            object sender,
            MiniDumpTypeChangeEventArgs e);

        /// <summary>
        /// Holds the flag combination; the boxes only mirror it, and both the setter and the click
        /// handler write it before any redraw.
        /// </summary>
        private MiniDumpType type;

        private IContainer components;

        private CheckedListBox checkedListBoxTypeFlags;

        public ControlMiniDumpType()
        {
            this.InitializeComponent();

            // Each enum value other than Normal becomes one item, boxed as object, so the handlers
            // can cast items straight back to MiniDumpType.
            checkedListBoxTypeFlags.Items.AddRange(
                Enum.GetValues(typeof(MiniDumpType))
                    .Cast<object>()
                    .Where(f => (MiniDumpType)f != MiniDumpType.Normal)
                    .ToArray());

            this.UpdateCheckBoxes();
        }

        public event MiniDumpTypeChangeEventHandler TypeChange;

        public MiniDumpType Type
        {
            get
            {
                return this.type;
            }

            set
            {
                // Only a real change redraws, so assigning the current value does nothing visible.
                var valueChanged = this.type != value;
                this.type = value;

                if (valueChanged)
                {
                    this.UpdateCheckBoxes();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void UpdateCheckBoxes()
        {
            for (var i = 0; i < checkedListBoxTypeFlags.Items.Count; i++)
            {
                var flag = (MiniDumpType)checkedListBoxTypeFlags.Items[i];
                // An item is checked when it equals the stored value or all of its bits are in it;
                // with A|B stored, items A and B are checked, but an item combining A|C is not.
                var needsCheck = flag == this.type || this.type.HasFlag(flag);

                // Only boxes that differ are touched, because SetItemChecked raises ItemCheck and
                // re-enters the click handler.
                if (needsCheck != checkedListBoxTypeFlags.GetItemChecked(i))
                {
                    checkedListBoxTypeFlags.SetItemChecked(i, needsCheck);
                }
            }
        }

        private void checkedListBoxTypeFlags_ItemCheck(
            object sender,
            ItemCheckEventArgs e)
        {
            var flag = (MiniDumpType)checkedListBoxTypeFlags.Items[e.Index];
            // The list still shows the old state during ItemCheck, so the new combination is built
            // from the stored type and e.NewValue rather than from the checked items.
            var newValue = this.type;

            if (e.NewValue == CheckState.Checked)
            {
                newValue |= flag;
            }
            else
            {
                newValue &= ~flag;
            }

            if (newValue != this.type)
            {
                var args = new MiniDumpTypeChangeEventArgs(
                    flag,
                    newValue,
                    this.type);

                this.TypeChange?.Invoke(this, args);

                // Stored before the redraw, so the ItemCheck events that UpdateCheckBoxes raises
                // work from the value the handlers settled on.
                this.type = args.NewValue;

                // rejected the change (they should've validated first)
                if (args.NewValue != newValue)
                {
                    this.UpdateCheckBoxes();
                }

                // The clicked box takes its state only after this handler, so it is given the
                // state the stored type has, whatever the handlers left.
                e.NewValue = this.type.HasFlag(flag) ? CheckState.Checked : CheckState.Unchecked;
            }
        }

        private void InitializeComponent()
        {
            this.checkedListBoxTypeFlags = new CheckedListBox();
            this.SuspendLayout();

            // checkedListBoxTypeFlags
            this.checkedListBoxTypeFlags.CheckOnClick = true;
            this.checkedListBoxTypeFlags.Dock = DockStyle.Fill;
            this.checkedListBoxTypeFlags.FormattingEnabled = true;
            this.checkedListBoxTypeFlags.Location = new Point(0, 0);
            this.checkedListBoxTypeFlags.Name = "checkedListBoxTypeFlags";
            this.checkedListBoxTypeFlags.Size = new Size(194, 182);
            this.checkedListBoxTypeFlags.TabIndex = 0;
            this.checkedListBoxTypeFlags.ItemCheck += new ItemCheckEventHandler(this.checkedListBoxTypeFlags_ItemCheck);

            // ControlMiniDumpType
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.checkedListBoxTypeFlags);
            this.Name = "ControlMiniDumpType";
            this.Size = new Size(194, 182);
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// CurrentValue is the stored value before the click; NewValue is writable, so a handler can
    /// replace the change, and the control keeps whatever NewValue holds afterwards.
    /// </summary>
    public class MiniDumpTypeChangeEventArgs : EventArgs
    {
        private readonly MiniDumpType currentValue;
        private MiniDumpType newValue;

        public MiniDumpTypeChangeEventArgs(
            MiniDumpType flag,
            MiniDumpType newValue,
            MiniDumpType currentValue)
        {
            this.newValue = newValue;
            this.currentValue = currentValue;
        }

        public MiniDumpType NewValue
        {
            get
            {
                return this.newValue;
            }

            set
            {
                this.newValue = value;
            }
        }

        public MiniDumpType CurrentValue
        {
            get
            {
                return this.currentValue;
            }
        }
    }
}
