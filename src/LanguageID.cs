/*
 * Lists the ids of on-screen texts. Button labels are numbered from 100, and result, dialog and
 * store-message texts from 200.
 */
using UnityEngine;
using UnityEngine.UI;

public enum LanguageID
{
    BtnYes = 100,
    BtnNo = 101,
    BtnGetAnswer = 102,
    BtnReStart = 103,
    BtnOtherLevel = 104,
    BtnNextLevel = 105,
    BtnContinue =106,

    /// <summary>
    /// The values are explicit, so each id stays fixed if entries are reordered.
    /// </summary>
    ResultSuccess = 200,
    ResultFailed = 201,
    WatchAdTitle = 202,
    WatchAdContent = 203,
    AppraiseTitle = 204,
    AppraiseContent = 205,
    PurchaseTitle = 206,
    PurchaseContent = 207,
    NetErrorTitle = 208,
    NetErrorContent = 209,
    Exam = 210,
    Development = 211,
    PurchaseSuccess = 212,
    PurchaseFailed = 213,
    RestoreSuccess = 214,
    RestoreFailed = 215,
}
