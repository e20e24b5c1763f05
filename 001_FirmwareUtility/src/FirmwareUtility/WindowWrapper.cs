using System;
using System.Windows.Forms;

namespace FirmwareUtility
{
    /// <summary>
    /// An IWin32Window over another process's window handle, to own message boxes.
    /// </summary>
    public class WindowWrapper : IWin32Window
    {
        private IntPtr hwnd;

        public WindowWrapper(IntPtr handle)
        {
            hwnd = handle;
        }

        public IntPtr Handle
        {
            get { return hwnd; }
        }
    }
}
