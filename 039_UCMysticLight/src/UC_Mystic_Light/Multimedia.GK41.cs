namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {
        private const string GK41_DeviceID = "VID_0DB0&PID_0B41";

        /// <summary>
        /// Reads the GK41's current effect into its top part (the part the page shows for the
        /// keyboard's keys), as the other keyboards' readers do.
        /// </summary>
        public static void GK41_LoadDataFromProfile()
        {
            Device_GK41.Init();
            Device_GK41.GetStyle();
            GK41_StoreInPart(GK41_StyleIndex(Device_GK41.CurrentStyle));
            Device_GK41.CloseDevice();
        }

        /// <summary>Reads the settings the GK41 keeps for the page's style index, into its top part.</summary>
        public static void GK41_LoadDataFromProfile2(int style)
        {
            Device_GK41.Init();
            Device_GK41.CurrentStyle = GK41_DeviceStyle(style);
            Device_GK41.GetLEDData(Device_GK41.CurrentStyle);
            Device_GK41.GetRGBColor(Device_GK41.CurrentStyle);
            GK41_StoreInPart(style);
            Device_GK41.CloseDevice();
        }

        /// <summary>
        /// The page's style index of a device style: 12 (off) is 0, 0 to 4 shift up by one, 6 stays,
        /// 8 to 11 shift down by one (the GK-series numbering the GK71 uses).
        /// </summary>
        public static int GK41_StyleIndex(byte DeviceStyle)
        {
            if (DeviceStyle == 0x0c)
                return 0;
            if (DeviceStyle <= 4)
                return DeviceStyle + 1;
            if (DeviceStyle >= 8 && DeviceStyle <= 11)
                return DeviceStyle - 1;
            return 6;
        }

        /// <summary>The device style of a page style index; the inverse of GK41_StyleIndex.</summary>
        public static byte GK41_DeviceStyle(int Style)
        {
            if (Style == 0)
                return 0x0c;
            if (Style >= 1 && Style <= 5)
                return (byte)(Style - 1);
            if (Style >= 7 && Style <= 10)
                return (byte)(Style + 1);
            return 0x06;
        }

        private static void GK41_StoreInPart(int style)
        {
            GK41_Direction = Device_GK41.CurrentDirection;
            GK41_Fadeout = Device_GK41.CurrentFadeOutSpeed;
            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == GK41_DeviceID && x.ShowName == GK41_ShowName_Top);
            if (index < 0 || !MainData.List_PartItem[index].LEDEffect)
                return;
            PartItem part = MainData.List_PartItem[index];
            if (style < part.Style.Count)
                part.StyleSelectIndex = style;
            part.RGBValue[0] = Device_GK41.CurrentR;
            part.RGBValue[1] = Device_GK41.CurrentG;
            part.RGBValue[2] = Device_GK41.CurrentB;
            part.RGBMode = Device_GK41.CurrentRGBColor != 0;
            part.Brightness[1] = Device_GK41.CurrentBrightness / 51;
            part.Speed[1] = Device_GK41.CurrentSpeed;
        }
    }
}
