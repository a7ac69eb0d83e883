/*
 * Action codes with fixed values 0 to 5, so reordering the members keeps stored numbers valid.
 */
namespace GoogleChromeRecommendRecord
{
    public enum ActionType
    {
        RecommendAppPopUp = 0,
        ToastDownload = 1,
        ToastInstall = 2,
        RecommendAppDownload = 3,
        RecommendAppInstall = 4,
        ToastPopUp = 5
    }
}
