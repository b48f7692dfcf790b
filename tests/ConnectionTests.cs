using Aptitude;
using Xunit;

namespace Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void LoginBringsLobbyData()
        {
            Play.Lobby();
            string name = null, balance = null, rooms = null;
            SFSConnect.Instance.onLobbyDataRecieved += (n, b, r, d) => { name = n; balance = b; rooms = r; };
            SFSConnect.Instance.SendLoginRequest("connuser", "pass");
            Play.Until(() => rooms != null, "lobby data");
            Assert.Equal("connuser", name);
            Assert.Equal("TC1,DC1,STW1,RT5,RT6", rooms);
            Assert.True(int.Parse(balance) > 0);
        }

        [Fact]
        public void JoinOpensTheGameScreen()
        {
            Play.Lobby();
            Play.Login("player1", "pass1");
            var game = Play.Join("TC1");
            Assert.IsType<TC1.Game>(game);
        }
    }
}
