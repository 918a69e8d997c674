/*
 * Lists store product names; only get_all_answer is defined.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public enum ProductName
{
    get_all_answer,
}
