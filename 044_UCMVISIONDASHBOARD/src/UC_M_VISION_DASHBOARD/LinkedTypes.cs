// The GIF player of the same LCD panel family, which 036 holds and which fits this part as it is (027's colour
// picker, UC_Coreliquid.UC_ColorPalette3, is named in the views that use it).
global using CGIFParse = UC_DYNAMIC_DASHBOARD.CGIFParse;
