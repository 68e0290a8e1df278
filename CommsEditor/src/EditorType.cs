/*
 * Holds one editor mode for the whole process through a static property, starting as NotCompatible
 * until a caller sets it.
 */
namespace CommsEditor
{
    /// <summary>
    /// Sets/returns the status of the editor type.
    /// </summary>
    public static class EditorType
    {
        public static EditorCompatibility EditorMode
        {
            get => m_EditorMode;
            set => m_EditorMode = value;
        }

        private static EditorCompatibility m_EditorMode = EditorCompatibility.NotCompatible;


        public enum EditorCompatibility
        {
            CommsEditor,
            DNP3Editor,
            NotCompatible
        }
    }
}
