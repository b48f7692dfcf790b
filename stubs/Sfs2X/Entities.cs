// Stand-in for the SmartFox client API (not the real library): rooms, users, user variables and the user list.
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
    /// <summary>
    /// A plain class with three fields here. In the SmartFox client, Room is an interface that
    /// SFSRoom implements, with more members such as its users.
    /// </summary>
    public class Room
    {
        public int Id;
        public string Name;
        public bool IsGame;

        // wire form: {id Int, name Text, game Bool}
        public static Room FromSFS(ISFSObject o) => new Room { Id = o.GetInt("id"), Name = o.GetText("name"), IsGame = o.GetBool("game") };
        public SFSObject ToSFS()
        {
            var o = new SFSObject();
            o.PutInt("id", Id); o.PutText("name", Name); o.PutBool("game", IsGame);
            return o;
        }
    }

    public interface User
    {
        int Id { get; }
        string Name { get; }
        bool IsItMe { get; }
        List<UserVariable> GetVariables();
        UserVariable GetVariable(string name);
    }

    public class SFSUser : User
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsItMe { get; set; }
        public readonly List<UserVariable> Variables = new List<UserVariable>();

        public SFSUser(int id, string name) { Id = id; Name = name; }
        public List<UserVariable> GetVariables() => new List<UserVariable>(Variables);
        public UserVariable GetVariable(string name) => Variables.Find(v => v.Name == name);

        public void SetVariable(UserVariable v)
        {
            Variables.RemoveAll(x => x.Name == v.Name);
            Variables.Add(v);
        }

        // wire form: {id Int, name Text, vars Obj (variable name -> typed value)}
        public SFSObject ToSFS()
        {
            var o = new SFSObject();
            o.PutInt("id", Id); o.PutText("name", Name);
            var vars = new SFSObject();
            foreach (var v in Variables)
            {
                if (v.Value is int i) vars.PutInt(v.Name, i);
                else vars.PutUtfString(v.Name, (string)v.Value);
            }
            o.PutSFSObject("vars", vars);
            return o;
        }
    }

    public class UserManager
    {
        readonly Dictionary<int, User> users = new Dictionary<int, User>();
        public User GetUserById(int id) { lock (users) return users.TryGetValue(id, out var u) ? u : null; }
        public void AddUser(User u) { lock (users) users[u.Id] = u; }
        public void Clear() { lock (users) users.Clear(); }
    }
}

namespace Sfs2X.Entities.Variables
{
    /// <summary>
    /// A class holding any object here. In the client library, UserVariable is an interface that
    /// SFSUserVariable implements.
    /// </summary>
    public class UserVariable
    {
        public string Name;
        public object Value;
        public UserVariable(string name, object value) { Name = name; Value = value; }
        public string GetStringValue() => (string)Value;
        public int GetIntValue() => (int)Value;
    }
}
