namespace UC_Mystic_Light
{
    /// <summary>
    /// The LCD page frees its GIF players with freeGIFResource, a member the coreliquid
    /// plug-in's CGIFParse (027, referenced here) does not have. Its Stop already halts the
    /// frame timer and disposes the file stream, which is all the page expects to let go of.
    /// </summary>
    internal static class CGIFParseExtensions
    {
        internal static void freeGIFResource(this CGIFParse parser)
        {
            parser.Stop();
        }
    }
}
