// Resources of the window: the logo at its top left, embedded in the assembly as logo.png (see
// ConfigureVDC.csproj).
namespace ConfigureVDC.Properties
{
    using System.Drawing;
    using System.IO;

    internal class Resources
    {
        internal static Bitmap logo
        {
            get
            {
                // The bitmap keeps reading its stream, so the copy in memory stays open with it.
                var memory = new MemoryStream();
                using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("ConfigureVDC.Properties.logo.png"))
                {
                    stream.CopyTo(memory);
                }
                return new Bitmap(memory);
            }
        }
    }
}
