/* Stand-in for the InMobi plug-in's iOS side: the eight functions that InmobiAdIOS imports from "__Internal",
   each logging its call and arguments. Built into lib__Internal.so beside the assemblies. */
#include <stdbool.h>
#include <stdio.h>

#define LOG(...) (printf("InMobi iOS " __VA_ARGS__), printf("\n"), fflush(stdout))

void _em_InmobiAd_Init(const char *appId, bool debugMode) { LOG("Init(%s, %d)", appId, debugMode); }
void _em_InmobiAd_LoadBannerAd(int adType, int layout, bool hide) { LOG("LoadBannerAd(%d, %d, %d)", adType, layout, hide); }
void _em_InmobiAd_RefreshBannerAd(void) { LOG("RefreshBannerAd()"); }
void _em_InmobiAd_ShowBannerAd(void) { LOG("ShowBannerAd()"); }
void _em_InmobiAd_HideBannerAd(void) { LOG("HideBannerAd()"); }
void _em_InmobiAd_DestroyBannerAd(void) { LOG("DestroyBannerAd()"); }
void _em_InmobiAd_LoadInterstitialAd(bool hide) { LOG("LoadInterstitialAd(%d)", hide); }
void _em_InmobiAd_ShowInterstitialAd(void) { LOG("ShowInterstitialAd()"); }
