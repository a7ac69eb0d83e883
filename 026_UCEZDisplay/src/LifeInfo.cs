/*
 * Plain data holder with a clock flag, file path, display mode and media-type number.
 */
namespace UC_EZ_Display
{
    public class LifeInfo
    {
        public int Show_Clock {  get; set; }
        public string FilePath {  get; set; }

        //靜態動態or相框。
        public string DisplayMode {  get; set; }

        public int isImageOrVideo {  get; set; }
    }
}
