/*
 * Fixed data shared by the lobby and the games: the status and popup texts players read, the lobby
 * states and error panels UIManager switches between, and the device settings the server sends.
 */
namespace Aptitude
{
    public static class Constants
    {
        public const string NOT_ENOUGH_POINTS = "INSUFFICIENT BALANCE";
        public const string MAX_LIMIT_REACHED = "LIMIT EXCEEDED";
        public const string NO_RESULT = "RESULT NOT DECLARED YET";
        public const string INVALID_CLAIM = "INVALID CLAIM";
        public const string LAST_SPIN_CANT_CLAIM = "CURRENT GAME TICKET CAN NOT BE CLAIMED";
        public const string TICKET_CANCEL_FAILED = "TICKET CAN NOT BE CANCELLED";
        public const string PASSWORD_CHANGED_INVALID = "INVALID PASSWORD";
        public const string PASSWORD_CHANGED_MSG = "PASSWORD CHANGED SUCCESSFULLY";
        public const string NOT_AUTHORIZED = "YOU ARE NOT AUTHORIZED TO PLAY THIS GAME";
        public const string SLOW_CONNECTION = "SLOW INTERNET CONNECTION";
    }

    /// <summary>
    /// ChangeState shows the login, lobby, error, reconnecting or stopped panels according to this
    /// value.
    /// </summary>
    public enum LobbyState { LOGIN, LOBBY, NETWORK_ERROR, RECONNECTING, STOPPED }

    public enum PanelType { RetryConnection, NetworkError }

    public class DeviceConfig
    {
        public string deviceType;
        public string spinType;
    }
}
