/*
 * Carries calibration state: a mode flag, a numeric status and five part flags; AllCalibrated is
 * true only when all five are true.
 */
namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.CommandModels;

public class CalibrationInfo
{
    public bool IsCalibrationMode { get; set; }

    public int CalStatus { get; set; }

    public bool Motion { get; set; }
    public bool LT { get; set; }
    public bool RT { get; set; }
    public bool LS { get; set; }
    public bool RS { get; set; }
    public bool AllCalibrated => LT && RT && LS && RS && Motion;
}
