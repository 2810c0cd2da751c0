namespace Torvolia.Quizocalypse.Input
{
    /// <summary>
    /// Describes wether ot not to use a colliding buffer
    /// </summary>
    public enum BufferMode : byte
    {
        /// <summary>
        /// Buffered input behavior, the alternative to raw hardware state.
        /// </summary>
        Bufferd,
        /// The real unbufferd behaviour of the hardware is used
        Unbuffered
    }        
}
