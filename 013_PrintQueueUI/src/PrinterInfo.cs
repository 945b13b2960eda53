/*
 * Holds a printer's fields as fixed-size byte buffers. Text fields are UTF-16, so name, model,
 * desc and port take 96, 128, 128 and 512 bytes, while vendor, driver, fileout and modelCode take
 * one byte each.
 */
namespace printQueueUI
{
    public class PrinterInfo
    {
        public static int nameLen = 48;
        public static int descLen = 64;
        public static int portLen = 256;
        public byte[] name = new byte[nameLen * 2];
        public byte[] vendor = new byte[1];
        public byte[] driver = new byte[1];
        public byte[] fileout = new byte[1];
        public byte[] model = new byte[descLen * 2];
        public byte[] desc = new byte[descLen * 2];
        public byte[] port = new byte[portLen * 2];
        public byte[] modelCode = new byte[1];

        public PrinterInfo()
        {
        }

        // return a reference to the member variable
        public byte[] getName() { return name; }
        /// <summary>
        /// Writing into any returned array changes this instance's data.
        /// </summary>
        public byte[] getDesc() { return desc; }
        public byte[] getPort() { return port; }
        public byte[] getVendor() { return vendor; }
        public byte[] getDriver() { return driver; }
        public byte[] getFileout() { return fileout; }
        public byte[] getModel() { return model; }
    }
}
