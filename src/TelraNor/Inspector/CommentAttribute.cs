/*
 * Puts a note above a field in the inspector; it carries the text.
 */
using UnityEngine;

namespace TelraNor.Inspector
{
    public class CommentAttribute : PropertyAttribute
    {
        public CommentAttribute(string comment)
        {
            Comment = comment;
        }

        public string Comment { get; private set; }
    }
}
