/*
 * Represents an access control list as a list of per-id read and write policies. One constructor
 * builds the policies from a dictionary that maps ids to JSON objects, and the other takes a
 * ready-made list. Serialize writes each policy back as an id key holding read and write fields.
 */
namespace Assets.Scripts.Network.Models.ACL
{
    using System.Collections.Generic;
    using Assets.Scripts.Tools.WorkWithFiles;

    public class ACL
    {
        public ACL(Dictionary<string, JSONObject> dict)
        {
            Policies = new List<AccesPolicy>();
            foreach (KeyValuePair<string, JSONObject> kv in dict)
            {
                Policies.Add(new AccesPolicy(kv));
            }
        }

        public ACL(List<AccesPolicy> policies)
        {
            Policies = policies;
        }

        public List<AccesPolicy> Policies { get; private set; }

        public JSONObject Serialize()
        {
            // A null or empty list yields an empty JSON object.
            if (Policies != null && Policies.Count > 0)
            {
                var returnObj = new JSONObject();
                foreach (AccesPolicy accesPolicy in Policies)
                {
                    returnObj.AddField(
                        accesPolicy.Id,
                        new JSONObject(
                            new Dictionary<string, JSONObject>
                            {
                                { "read", new JSONObject(accesPolicy.Read) },
                                { "write", new JSONObject(accesPolicy.Write) }
                            }));
                }

                return returnObj;
            }

            return new JSONObject();
        }
    }
}
