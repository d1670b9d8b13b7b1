/*
 * Names for values kept in local storage. ILocalStorageService uses them to get, set, remove and
 * securely store data.
 */
namespace Selnoren.Apps.Domain.Enumeration
{
  public enum Keys
  {
    /// <summary>
    /// No explicit values are given, so inserting a member shifts the number of every later member.
    /// </summary>
    Language,
    Account,
    QuestionTextTranslations,
    TimeForReview,
    ConnectorForReview,
    AnalyticsFirstQuestion,
    AnalyticsEnabled,
    PushNotification,
    AnalyticsAppTracking,
    DeepLinkLocationDetail,
    NewVersionCodeUpdate,
    FilterHarbor,
    FilterCamper,
    FilterOther,
    SavedAccount,
    SelectedLanguageCultureInfoName,
    SettingFilterCamper,
    SettingFilterHarbor,
    SettingFilterOther,
    TempServicePointId,
    LocationIdFromDiary,
    PopUpConnectionProblems,
    TcVersionChange,
    Token,
    FirstStart,
    PushEnabled,
    AppVersion,
    LatestVersion
  }
}
