/*
 * Value-only enums for GIF frame disposal, block kinds and quality levels.
 */
namespace UC_Dynamic
{
	public enum FrameDisposalMethod
	{
		None,
		DoNotDispose,
		RestoreBackground,
		RestorePrevious
	}
	public enum GifBlockKind
	{
		Control,
		GraphicRendering,
		SpecialPurpose,
		Other
	}
	public enum GifQuality
	{
		Default,
		Bit8,
		Bit4,
		Grayscale
	}
}
