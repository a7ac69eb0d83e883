// Classes of the same LCD panel family that 036 and 027 hold and that fit this part as they are.
global using CGIFParse = UC_DYNAMIC_DASHBOARD.CGIFParse;

namespace UC_M_VISION_DASHBOARD
{
    /// <summary>
    /// 027's colour picker, under this part's namespace for the XAML that names it (UC_Panel_HWCustomize).
    /// </summary>
    public class UC_ColorPalette3 : UC_Coreliquid.UC_ColorPalette3
    {
    }
}
