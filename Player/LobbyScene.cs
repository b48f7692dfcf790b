using Aptitude;
using UnityEngine;

namespace Player
{
    // The Lobby scene: the controllers and UIManager with its panels.
    public static class LobbyScene
    {
        public static void Build()
        {
            new GameObject("Main Camera").AddComponent<GameController>();
            new GameObject("SFSConnect").AddComponent<SFSConnect>();
            var canvas = new GameObject("Canvas");
            var ui = Ui.Add<UIManager>(canvas, "UIManager");
            ui.frontPanel = Ui.Child(canvas, "FrontPanel");
            ui.loginPanel = Ui.Add<LoginPanel>(ui.frontPanel, "LoginPanel");
            ui.lobbyPanel = Ui.Add<LobbyPanel>(ui.frontPanel, "LobbyPanel", false);
            ui.settingsPanel = Ui.Add<Settings>(ui.frontPanel, "SettingsPanel", false);
            ui.passwordChangePanel = Ui.Add<PasswordChangePanel>(ui.frontPanel, "PasswordChangePanel", false);
            ui.header = Ui.Add<HeaderPanel>(canvas, "Header");
            ui.popupManager = Ui.Add<PopupManager>(canvas, "PopupManager");
            ui.printJob = Ui.Add<PrinterComponents.PrintJob>(canvas, "PrintJob");
            Bulletin.Build(canvas, ui);
            InfoDialogs.Build(canvas, ui);
        }
    }
}
