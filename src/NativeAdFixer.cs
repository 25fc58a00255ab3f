/*
 * Empty component that is marked to run in edit mode and defines no behavior.
 */
using UnityEngine;
using GoogleMobileAds.Api;

[ExecuteInEditMode]
public class NativeAdFixer : MonoBehaviour
{
}
