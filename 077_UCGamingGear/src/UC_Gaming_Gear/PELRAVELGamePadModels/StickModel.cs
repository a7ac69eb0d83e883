/*
 * Holds one stick's dead zone, edge dead zone and X/Y flip flags. Every setter routes through
 * `BaseModel.SetProperty`, so the values can be bound like the other models.
 */
using TELBELIO.PELRAVEL.NextGeneration.Core.Models;

namespace UC_Gaming_Gear.PELRAVELGamePadModels
{
    public class StickModel: BaseModel
    {
        private int deadzone;
        private int edgeDeadzone;
        private bool flipX;
        private bool flipY;

        public int Deadzone { get => deadzone; set => SetProperty(ref deadzone, value); }
        public int EdgeDeadzone { get => edgeDeadzone; set => SetProperty(ref edgeDeadzone, value); }
        public bool FlipX { get => flipX; set => SetProperty(ref flipX, value); }
        public bool FlipY { get => flipY; set => SetProperty(ref flipY, value); }
    }
}
