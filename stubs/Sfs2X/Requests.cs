// Stand-in for the SmartFox client API (not the real library): the requests the client sends, each one wire message.
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public interface IRequest
    {
        SFSObject Message { get; }
    }

    // {t "login", user, pass, zone (empty: the config's zone), params Obj}
    public class LoginRequest : IRequest
    {
        public SFSObject Message { get; } = new SFSObject();
        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters)
        {
            Message.PutText("t", "login");
            Message.PutText("user", userName ?? "");
            Message.PutText("pass", password ?? "");
            Message.PutText("zone", zoneName ?? "");
            Message.PutSFSObject("params", parameters ?? new SFSObject());
        }
    }

    public class LogoutRequest : IRequest
    {
        public SFSObject Message { get; } = new SFSObject();
        public LogoutRequest() { Message.PutText("t", "logout"); }
    }

    // {t "leave", room Int (-1: none)}
    public class LeaveRoomRequest : IRequest
    {
        public SFSObject Message { get; } = new SFSObject();
        public LeaveRoomRequest(Room room)
        {
            Message.PutText("t", "leave");
            Message.PutInt("room", room == null ? -1 : room.Id);
        }
    }

    // {t "ext", cmd, params Obj, room Int (-1: zone level)}
    public class ExtensionRequest : IRequest
    {
        public SFSObject Message { get; } = new SFSObject();
        public ExtensionRequest(string cmd, ISFSObject parameters, Room room = null, bool useUDP = false)
        {
            Message.PutText("t", "ext");
            Message.PutText("cmd", cmd);
            Message.PutSFSObject("params", parameters ?? new SFSObject());
            Message.PutInt("room", room == null ? -1 : room.Id);
        }
    }
}
