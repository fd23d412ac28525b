/*
 * One ACL entry: an id with read and write flags. It is built either from a dictionary entry whose
 * value holds read and write fields or from explicit values, and its properties cannot be changed
 * from outside the class.
 */
namespace Assets.Scripts.Network.Models.ACL
{
    using System.Collections.Generic;
    using Assets.Scripts.Tools.WorkWithFiles;

    public class AccesPolicy
    {
        public AccesPolicy(KeyValuePair<string, JSONObject> rootKv)
        {
            Id = rootKv.Key;
            Read = MyJsonHelper.GetBoolField(rootKv.Value, "read");
            Write = MyJsonHelper.GetBoolField(rootKv.Value, "write");
        }

        public AccesPolicy(string id, bool read, bool write)
        {
            Id = id;
            Read = read;
            Write = write;
        }

        public string Id { get; private set; }

        public bool Read { get; private set; }

        public bool Write { get; private set; }
    }
}
