namespace YakitoriAudioConverter.Properties {
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// The images of Properties/Resources.resx (blank placeholders).
    /// </summary>
    internal class Resources {
        static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new ResourceManager("YakitoriAudioConverter.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Bitmap imageFileOpen16 {
            get { return (Bitmap)ResourceManager.GetObject("imageFileOpen16"); }
        }

        internal static Bitmap imageInfo16 {
            get { return (Bitmap)ResourceManager.GetObject("imageInfo16"); }
        }

        internal static Bitmap imageWarn16 {
            get { return (Bitmap)ResourceManager.GetObject("imageWarn16"); }
        }

        internal static Bitmap imageError16 {
            get { return (Bitmap)ResourceManager.GetObject("imageError16"); }
        }

        internal static Bitmap YakitoriAudioConverter2 {
            get { return (Bitmap)ResourceManager.GetObject("YakitoriAudioConverter2"); }
        }
    }
}
