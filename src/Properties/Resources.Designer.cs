namespace USBtoI2C.Properties
{
    // Strongly-typed access to Properties/Resources.resx
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("USBtoI2C.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        // The palettes of the indexed bitmap export (Resources/paletters.xml)
        internal static string paletters
        {
            get { return ResourceManager.GetString("paletters", resourceCulture); }
        }
    }
}
