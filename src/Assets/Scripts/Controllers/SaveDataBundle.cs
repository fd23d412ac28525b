using Ionic.Zlib;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// A saved game as kept in a cloud save slot (the save text, gzip-compressed)
    /// </summary>
    public class SaveDataBundle
    {
        public string SaveString { get; private set; }

        public SaveDataBundle(string saveString)
        {
            SaveString = saveString ?? string.Empty;
        }

        public static byte[] ToByteArray(SaveDataBundle bundle)
        {
            return GZipStream.CompressString(bundle.SaveString);
        }

        public static SaveDataBundle FromByteArray(byte[] data)
        {
            return new SaveDataBundle(GZipStream.UncompressString(data));
        }
    }
}
