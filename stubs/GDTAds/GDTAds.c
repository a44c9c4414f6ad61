/* Stand-in for the GDT (广点通) rewarded-ad SDK's iOS glue: the natives that GDT_AdsReceiver calls
 * through DllImport("__Internal"), linked into the app on iOS. There is no ad network here: once
 * initialised, a load caches an ad at once, and playing a cached ad plays it through and uses it
 * up. As the iOS glue does, a play answers the game through Unity's UnitySendMessage, to the
 * receiver's object GDT_AdsReceiver: "Success", or "NoneAds" when no ad is cached. */

typedef void (*SendMessageFn)(const char *obj, const char *method, const char *msg);

static SendMessageFn sUnitySendMessage;
static int sInited;
static int sCached;

/* The engine's UnitySendMessage, handed over by the engine side (GDTAds.cs). */
void GDTAds_SetSendMessage(SendMessageFn fn)
{
    sUnitySendMessage = fn;
}

void initGDTAds(const char *appId)
{
    sInited = 1;
}

void loadGDTAds(const char *placementId)
{
    if (sInited)
    {
        sCached = 1;
    }
}

int isGDTAdsValid(const char *placementId)
{
    return sCached;
}

void playVideoGDTAds(const char *placementId)
{
    const char *result = sCached ? "Success" : "NoneAds";
    sCached = 0;
    sUnitySendMessage("GDT_AdsReceiver", "OnADCallBack_GDT", result);
}
