namespace Torvolia.Quizocalypse.Graphics
{
    /// <summary>
    /// Defines the orienntation of a text
    /// </summary>
    public enum TextOrientation
    {
        ///Left
        Left,
        
        ///Center
        Center,
             
        ///Right
        Right
            
    }
}
