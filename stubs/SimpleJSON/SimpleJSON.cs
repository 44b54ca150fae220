// Stand-in for the SimpleJSON plug-in: its namespace and node type, which the scripts import without calling.
namespace SimpleJSON
{
    // A parsed JSON value; the scripts import the namespace and call nothing in it.
    public class JSONNode
    {
    }
}
