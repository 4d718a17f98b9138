using System;

namespace Jalmetro.TachyonNET
{
    ///<summary>
    ///The core and account calls of the native library: start and stop, the callback pump, sign-in
    ///with a Steam ticket, profile, persona and alerts. (The file Tachyon.cs holds Match, Match_t and
    ///MatchReporting, so this class lives in TachyonApi.cs.)
    ///</summary>
    public static class Tachyon
    {
        /// <summary>
        /// The default league: the zero Guid stands for the product's primary league.
        /// </summary>
        public static readonly Guid PrimaryGuid = Guid.Empty;

        public static TResult Initialize(uint productId, string company, string game, string version, string configFile)
        {
            NativeInterop.TestIfPlatformSupported();
            return NativeInterop.Initialize(productId, company, game, version, configFile);
        }

        public static void Shutdown()
        {
            NativeInterop.TestIfPlatformSupported();
            NativeInterop.Shutdown();
        }

        /// <summary>
        /// Runs every queued call result and notification on the calling thread.
        /// </summary>
        public static void RunCallbacks()
        {
            NativeInterop.TestIfPlatformSupported();
            NativeInterop.RunCallbacks();
        }

        public static TResult RequestAlerts(string language = "en")
        {
            NativeInterop.TestIfPlatformSupported();
            return NativeInterop.RequestAlerts(language);
        }

        /// <summary>
        /// Signs in with the first size bytes of a Steam encrypted app ticket. The result arrives as
        /// an AuthenticationResponse_t.
        /// </summary>
        public static TachyonAPICall_t SteamAuthenticate(ulong steamId, byte[] ticket, uint size)
        {
            NativeInterop.TestIfPlatformSupported();
            return (TachyonAPICall_t)NativeInterop.SteamAuthenticate(steamId, ticket, size);
        }

        /// <summary>
        /// The result arrives as a ProfileResponse_t.
        /// </summary>
        public static TachyonAPICall_t GetMyProfile()
        {
            NativeInterop.TestIfPlatformSupported();
            return (TachyonAPICall_t)NativeInterop.GetMyProfile();
        }

        /// <summary>
        /// The signed-in persona; PersonaID_t.Invalid before sign-in.
        /// </summary>
        public static PersonaID_t GetPersonaId()
        {
            NativeInterop.TestIfPlatformSupported();
            byte[] guid = new byte[16];
            if (NativeInterop.GetPersonaId(guid) != TResult.OK)
            {
                return PersonaID_t.Invalid;
            }
            return new PersonaID_t(guid);
        }
    }
}
