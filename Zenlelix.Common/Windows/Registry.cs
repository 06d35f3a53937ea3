namespace Zenlelix.Common.Windows
{
    /// <summary>
    /// A program's own values under HKCU\Software\Example Vendor\&lt;applicationName&gt;.
    /// </summary>
    public class Registry
    {
        private readonly string _path;

        public Registry(string applicationName)
        {
            _path = @"Software\Example Vendor\" + applicationName;
        }

        /// <summary>
        /// A missing key or value gives null.
        /// </summary>
        public string GetKey(string name)
        {
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(_path, false))
            {
                return key?.GetValue(name) as string;
            }
        }
    }
}
