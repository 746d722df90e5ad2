// The persistent objects the Unity project keeps across scenes, composed in code.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Compose;

static partial class Scenes
{
    public static void Persistent()
    {
        // The root carries DontDestroyOnLoad, and every persistent script below hangs under it.
        GameObject root = Obj("DontDestroyOnLoad", null, typeof(DontDestroyOnLoad));
        GS gs = Add<GS>("GS", root);
        // Printing stays on unless the variable is exactly "false"; the last-ten-seconds bet is on
        // only when it is exactly "true".
        gs.Print_V = Environment.GetEnvironmentVariable("GS_PRINT_V") != "false";
        gs.Last_10Sec_Bet = Environment.GetEnvironmentVariable("GS_LAST_10SEC_BET") == "true";

        Casino_Config config = Add<Casino_Config>("Casino_Config", root);
        // The connection type is forced before any frame runs the config script.
        Set(config, "_connectionType", ConnectionType.ChooseServer);
        GameObject maintenance = Closed(Obj("MaintenancePopup", config.gameObject));
        Set(config, "maintenancePopup", maintenance);
        Set(config, "maintenanceBg", Add<Image>("maintenanceBg", maintenance));
        Set(config, "maintenanceTxt", Add<Text>("maintenanceTxt", maintenance));
        Set(config, "maintenanceBtn", Add<Button>("maintenanceBtn", maintenance));
        GameObject update = Closed(Obj("VersionUpDatePopup", config.gameObject));
        Set(config, "versionUpDatePopup", update);
        Set(config, "versionUpDateBg", Add<Image>("versionUpDateBg", update));
        Set(config, "versionUpDateTxt", Add<Text>("versionUpDateTxt", update));
        Set(config, "versionUpDateBtn", Add<Button>("versionUpDateBtn", update));

        SocketHandler socket = Add<SocketHandler>("SocketHandler", root);
        // The response script sits on the socket handler's own object and is wired to it by field.
        SocketResponse response = socket.gameObject.AddComponent<SocketResponse>();
        Set(socket, "_socketResponse", response);
        // Ten zero slots, one per bet position, here and on the receiver.
        Set(response, "betPosition", Zeros(10));
        Add<SocketEventManager>("SocketEventManager", root);
        Set(Add<SocketEventReceiver>("SocketEventReceiver", root), "betPosition", Zeros(10));

        PreeLoader loader = Add<PreeLoader>("PreeLoader", root);
        GameObject overlay = Obj("Loader", loader.gameObject, typeof(Image));
        overlay.GetComponent<Image>().sprite = Sprite("loading");
        // The loading overlay starts inactive rather than scaled to zero.
        overlay.SetActive(false);
        Set(loader, "Loader", overlay);

        CommenMSG msg = Add<CommenMSG>("CommenMSG", root);
        GameObject popup = Closed(Obj("MSG_Popup", msg.gameObject));
        Set(msg, "MSG_Popup", popup);
        Set(msg, "Txt_Title", Add<Text>("Txt_Title", popup));
        Set(msg, "Txt_Message", Add<Text>("Txt_Message", popup));

        Add<JSSceneLoader>("JSSceneLoader", root);
        Add<Fun_PrintManager>("Fun_PrintManager", root);

        Lucky12_SoundManager sound = Add<Lucky12_SoundManager>("Lucky12_SoundManager", root);
        // Clips are named so the sound script's choices show by name; SFX keeps the order click,
        // spin, win, timer, lastTen, and SFX_NO is an empty array rather than null.
        Set(sound, "BG", new[] { new AudioClip { name = "bg" } });
        Set(sound, "SFX", new[] { "click", "spin", "win", "timer", "lastTen" }.Select(n => new AudioClip { name = n }).ToArray());
        Set(sound, "SFX_NO", new AudioClip[0]);
        // Filled last, so only fields left empty above get defaults.
        FillAll(root);
    }
}
