using UnityEngine;

namespace Assets.Scripts.Network
{
    /// <summary>
    /// The game's client of its Parse server's REST API
    /// </summary>
    public class ParseRestGameServerApi : MonoBehaviour
    {
        /// <summary>
        /// Escapes the quotes of a JSON text kept in a string field of a Parse object (ParseUser reads it back by removing the backslashes)
        /// </summary>
        public static string EscapeStringValue(string value)
        {
            return value.Replace("\"", "\\\"");
        }
    }
}
