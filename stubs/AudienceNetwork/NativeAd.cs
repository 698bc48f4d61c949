// Stand-in for the Audience Network SDK's NativeAd (not available here; no ad is requested or
// served): LoadAd answers "No fill" at once through NativeAdDidFailWithError, so the ad's texts,
// image URLs and images stay null and the image loaders yield nothing.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace AudienceNetwork
{
    public sealed class NativeAd : IDisposable
    {
        private bool disposed;

        public NativeAd(string placementId)
        {
        }

        public string Title { get; private set; }
        public string SocialContext { get; private set; }
        public string CallToAction { get; private set; }
        public string IconImageURL { get; private set; }
        public string CoverImageURL { get; private set; }
        public Sprite IconImage { get; private set; }
        public Sprite CoverImage { get; private set; }

        public FBNativeAdBridgeCallback NativeAdDidLoad { internal get; set; }
        public FBNativeAdBridgeErrorCallback NativeAdDidFailWithError { internal get; set; }
        public FBNativeAdBridgeCallback NativeAdWillLogImpression { internal get; set; }
        public FBNativeAdBridgeCallback NativeAdDidClick { internal get; set; }

        public void RegisterGameObjectForImpression(GameObject gameObject, Button[] clickableButtons, Camera camera = null)
        {
        }

        public void LoadAd()
        {
            NativeAdDidFailWithError?.Invoke("No fill");
        }

        public IEnumerator LoadIconImage(string url)
        {
            yield break;
        }

        public IEnumerator LoadCoverImage(string url)
        {
            yield break;
        }

        public void Dispose()
        {
            disposed = true;
        }

        public static implicit operator bool(NativeAd obj)
        {
            return !ReferenceEquals(obj, null) && !obj.disposed;
        }
    }
}
