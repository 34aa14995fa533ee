/*
 * Forwards JSON text to JSONNode.Parse and returns the resulting root node.
 */
namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }

    }
}
