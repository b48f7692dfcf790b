/*
 * Keeps one shared SmartFox client, connects it to a fixed host, zone and port, and turns its
 * events into public callbacks and UI actions. InitSmartFox builds the client in thread-safe mode
 * and registers its handlers, so events wait in a queue until FixedUpdate hands them to those
 * handlers on the main thread. A failed or lost connection counts a retry and may set canAttempt.
 * Update then waits about three seconds, rebuilds the client and connects again. Login and room
 * requests send the app version, a device ID kept in a local file, the local IPv4 address and
 * locationData. Keep-alive messages run while a room is joined.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace Aptitude {
    public class SFSConnect : MonoBehaviour {

        /// <summary>
        /// Retry arithmetic with the value 2: the first failure raises noOfRetryAttempts to 1, and
        /// 1 &lt; 2 allows a retry; the second failure raises it to 2, which stops retrying.
        /// RECONNECT_WAIT_TIME counts one-second ticks of Update.
        /// </summary>
        static int MAX_RETRY_ATTEMPTS = 2;
        static int RECONNECT_WAIT_TIME = 3;
        /// <summary>
        /// Static, so every SFSConnect component and the static IsInitialized and IsConnected
        /// properties share this one client.
        /// </summary>
        static SmartFox sfs;
        Sfs2X.Util.ConfigData cfg;

        public Action<string> onError;
        public Action<string, string> onLoginError;
        public Action<string> onRoomJoined;
        public Action onLoginSuccess, onLogout;
        public Action<string, string ,string, DeviceConfig> onLobbyDataRecieved;
        public Action onUDPInitSuccess;
        public Action<string> onUDPInitFailure;
        public Action<bool> onConnection;
        public Action<string> onConnectionLost;
        public Action<string> onConStatusUpdate;
        public Action<string, ISFSObject> onExtensionResponse;
        public Action<int> onPingPong;
        public Action onUserLeaveRoom;

        /// <summary>
        /// The connection-lost and connect-failure handlers both add to this count. Only a
        /// successful connection resets it to zero.
        /// </summary>
        int noOfRetryAttempts ;
        /// <summary>
        /// FindObjectOfType scans the loaded objects on every access and returns null when no
        /// SFSConnect is present. No reference is cached.
        /// </summary>
        public static SFSConnect Instance {
            get {
                return FindObjectOfType<SFSConnect>();
            }
        }
        /// <summary>
        /// DontDestroyOnLoad keeps the client and its callbacks alive across scene loads.
        /// locationData stays "NA" until other code assigns it, and login sends it as "loc".
        /// </summary>
        void Awake() {
            DontDestroyOnLoad(gameObject);
            locationData = "NA";
        }

        /// <summary>
        /// Returns the first IPv4 address that DNS resolution of the local host name gives, or an
        /// empty string if there is none.
        /// </summary>
        internal string GetLocalIPAddress {
            get {
                string lip = string.Empty;
                IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
                foreach (IPAddress ip in host.AddressList) {
                    if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) {
                        lip = ip.ToString();
                        break;
                    }
                }
                return lip;
            }
        }
        string defaultHost = GameSettings.Instance.Server("203.0.113.10");
        string defaultZone = "PelriFen";
                                                   
        int defaultTcpPort = 9941;
        internal string baseURL = GameSettings.Instance.Server("http://203.0.113.10:8051/pelrifen/");
        /// <summary>
        /// Any earlier client has its listeners removed before it is dropped, so it can raise
        /// nothing more into these handlers. Call this before Connect or any Send, because those
        /// use sfs and cfg without a null check.
        /// </summary>
        public void InitSmartFox() {
            if (sfs != null) {
                sfs.RemoveAllEventListeners();
                sfs = null;
            }
            sfs = new SmartFox();
            // Thread-safe mode queues events until ProcessEvents, which FixedUpdate calls.
            // Handlers therefore run on Unity's main thread and may touch UI.
            sfs.ThreadSafeMode = true;

            cfg = new Sfs2X.Util.ConfigData();
            cfg.Host = defaultHost;
            cfg.Port = defaultTcpPort;
            cfg.Zone = defaultZone;
            cfg.Debug = false;
            cfg.UseBlueBox = false;

            // The start time for the slow-connection measure taken in OnConnection.
            conAttemptStartTime = Time.time;
            sfs.Connect(cfg);
            sfs.AddEventListener(Sfs2X.Core.SFSEvent.CONFIG_LOAD_SUCCESS, OnConfigFileLoaded);
            sfs.AddEventListener(Sfs2X.Core.SFSEvent.CONFIG_LOAD_FAILURE, OnConfigFileLoadFailed);
            sfs.AddEventListener(Sfs2X.Core.SFSEvent.CONNECTION, OnConnection);
            sfs.AddEventListener(Sfs2X.Core.SFSEvent.PING_PONG, OnPingPong);
            sfs.AddEventListener(Sfs2X.Core.SFSEvent.CONNECTION_LOST, OnConnectionLost);
            sfs.AddEventListener(Sfs2X.Core.SFSEvent.LOGIN, OnLogin);
            sfs.AddEventListener(Sfs2X.Core.SFSEvent.LOGIN_ERROR, OnLoginError);
            sfs.AddEventListener(Sfs2X.Core.SFSEvent.ROOM_JOIN, OnRoomJoin);
            sfs.AddEventListener(Sfs2X.Core.SFSEvent.LOGOUT, OnLogout);
            sfs.AddEventListener(Sfs2X.Core.SFSEvent.ROOM_JOIN_ERROR, OnRoomJoinError);
            sfs.AddEventListener(Sfs2X.Core.SFSEvent.USER_VARIABLES_UPDATE, OnUserVarUpdate);
            sfs.AddEventListener(Sfs2X.Core.SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
            sfs.AddEventListener(Sfs2X.Core.SFSEvent.USER_EXIT_ROOM, OnUserLeaveRoom);
            // Replaces the text the client attaches to these error codes, which OnLoginError then
            // passes to onLoginError.
            Sfs2X.Util.SFSErrorCodes.SetErrorMessage(200, "Empty username or password..");
            Sfs2X.Util.SFSErrorCodes.SetErrorMessage(201, "Incorrect pasword");
            Sfs2X.Util.SFSErrorCodes.SetErrorMessage(202, "Invalid Username");
            Sfs2X.Util.SFSErrorCodes.SetErrorMessage(203, "User already logged In");
            Sfs2X.Util.SFSErrorCodes.SetErrorMessage(204, "Please upgrade to the latest version to continue playing Triple Chance.");
            Sfs2X.Util.SFSErrorCodes.SetErrorMessage(206, "Please Contact Office");
            Sfs2X.Util.SFSErrorCodes.SetErrorMessage(207, "Network Error");
            Sfs2X.Util.SFSErrorCodes.SetErrorMessage(208, "Password expired");
            Sfs2X.Util.SFSErrorCodes.SetErrorMessage(209, "Incorrect old password");
            Sfs2X.Util.SFSErrorCodes.SetErrorMessage(210, "Password changed");
            // Makes sure the device ID file exists before SendLoginRequest reads it.
            GenerateSystemUniqueID();
        }

        public void OnPingPong(Sfs2X.Core.BaseEvent evt) {
            if (onPingPong != null) {
                // lagValue only arrives after OnLogin enables the lag monitor.
                onPingPong((int)evt.Params["lagValue"]);
            }
        }
        /// <summary>
        /// Reuses the cfg built by InitSmartFox and restarts the timing clock for the
        /// slow-connection flag.
        /// </summary>
        public void Connect() {
            UnityEngine.Debug.Log("connect sent");
            conAttemptStartTime = Time.time;
            sfs.Connect(cfg);
        }

        int reconnectCounter;
        bool canAttempt;
        /// <summary>
        /// Seconds left in the current one-second tick of the reconnect wait.
        /// </summary>
        float timeLeft = 1f;
        /// <summary>
        /// Runs only while a client exists, is idle and disconnected, and a handler has set
        /// canAttempt. Every second that passes adds one to reconnectCounter. At 3, about three
        /// seconds after the failure, the client is rebuilt and connects, and canAttempt is cleared
        /// so only one attempt is made per failure.
        /// </summary>
        void Update() {
            if (IsInitialized && !sfs.IsConnected && !sfs.IsConnecting && canAttempt) {
                timeLeft -= Time.deltaTime;
                if (timeLeft < 0) {
                    timeLeft = 1;
                    reconnectCounter++;
                    if (reconnectCounter == RECONNECT_WAIT_TIME) {
                        reconnectCounter = 0;
                        canAttempt = false;
                        InitSmartFox();
                        Connect();
                    }
                }
            }
        }
        /// <summary>
        /// Drains the event queue that thread-safe mode fills. This is the only place where any
        /// handler below runs.
        /// </summary>
        void FixedUpdate() {
            if (sfs != null) {
                sfs.ProcessEvents();
            }
        }
        #region CALLBACK HANDLING
        void OnRoomJoinError(Sfs2X.Core.BaseEvent evt) {
            if (onError != null) {
                onError("Room join failed: " + (string)evt.Params["errorMessage"]);
            }
        }
        /// <summary>
        /// CancelInvoke first, so joining again does not stack a second 120-second keep-alive
        /// timer. For a non-game room, onUDPInitSuccess is raised in either UdpInited state.
        /// </summary>
        void OnRoomJoin(Sfs2X.Core.BaseEvent evt) {
            CancelInvoke("SendNeverExpireSessionRequest");
            InvokeRepeating("SendNeverExpireSessionRequest", 2 * 60, 2 * 60);
            UnityEngine.Debug.Log("OnRoomJoin Success");
            Sfs2X.Entities.Room room = (Sfs2X.Entities.Room)evt.Params["room"];
            if (room.IsGame) {
                if (onRoomJoined != null) {
                    onRoomJoined(room.Name);
                }
            } else {
                if (!sfs.UdpInited) {
                    if (onUDPInitSuccess != null) {
                        onUDPInitSuccess();
                    }
                } else {
                    if (onUDPInitSuccess != null) {
                        onUDPInitSuccess();
                    }
                }
            }
        }
        void OnLogin(Sfs2X.Core.BaseEvent evt) {
            UnityEngine.Debug.Log("OnLogin Success");
            if (onLoginSuccess != null) {
                onLoginSuccess();
            }
            // Lag is measured every 10 seconds from here on. Each result arrives as a PING_PONG
            // event in OnPingPong.
            sfs.EnableLagMonitor(true, 10);
        }
        void OnLogout(Sfs2X.Core.BaseEvent evt) {
            if (onLogout != null) {
                onLogout();
            }
        }
        /// <summary>
        /// Collects named user variables into the lobby callback. A variable that is absent leaves
        /// its value as an empty string. stype is read as an int and passed on as text, so a value
        /// of 2 becomes "2".
        /// </summary>
        void OnUserVarUpdate(Sfs2X.Core.BaseEvent evt) {
            string username = string.Empty;
            string accBalance = string.Empty;
            string rooms = string.Empty;
            string devicetype = string.Empty;
            string spinType = string.Empty;
            DeviceConfig device = new DeviceConfig();
            Sfs2X.Entities.SFSUser user = (Sfs2X.Entities.SFSUser)evt.Params["user"];
            List<Sfs2X.Entities.Variables.UserVariable> userVars = user.GetVariables();
            foreach (Sfs2X.Entities.Variables.UserVariable var in userVars) {
                if (var.Name == "name") {
                    username = var.GetStringValue();
                }
                if (var.Name == "rooms") {
                    rooms = var.GetStringValue();
                    
                }
                if (var.Name == "balance") {
                    accBalance = var.GetStringValue();
                }
                if (var.Name == "dtype") {
                    devicetype = var.GetStringValue();
                    device.deviceType = devicetype;
                    UnityEngine.Debug.Log(devicetype);
                }
                if (var.Name == "stype") {
                    spinType = var.GetIntValue().ToString();
                    UnityEngine.Debug.Log(spinType);
                    device.spinType = spinType;
                }
            }
     
            if (onLobbyDataRecieved != null) {
                onLobbyDataRecieved(username, accBalance,rooms,device);
            }
        }
        void OnLoginError(Sfs2X.Core.BaseEvent evt) {
            if (onLoginError != null) {
                // errorCode is converted with ToString, so the callback gets it as text, and the
                // message comes first.
                string errorCode = evt.Params["errorCode"].ToString();
                onLoginError((string)evt.Params["errorMessage"], errorCode);
            }
        }
        /// <summary>
        /// Counts the loss as a retry and allows a reconnect only while the count is still under
        /// MAX_RETRY_ATTEMPTS. timeLeft is reset so the wait in Update starts from a full second.
        /// </summary>
        void OnConnectionLost(Sfs2X.Core.BaseEvent evt) {
            UnityEngine.Debug.Log("OnConnectionLost");
            noOfRetryAttempts++;
            if (noOfRetryAttempts < MAX_RETRY_ATTEMPTS) {
                canAttempt = true;
            }
            timeLeft = 1;
            string reason = (string)evt.Params["reason"];
            if (onConnectionLost != null) {
                onConnectionLost("Connection was lost; reason is: " + reason);
            }

        }
        double conAttemptStartTime, conAttemptEndTime;
        /// <summary>
        /// On success, the retry state is cleared and the slow flag is recomputed. On failure, the
        /// first attempts show the retry panel and let Update reconnect, and once the limit is
        /// reached onConnection(false) is raised instead.
        /// </summary>
        void OnConnection(Sfs2X.Core.BaseEvent evt) {
            conAttemptEndTime = Time.time;
            if ((bool)evt.Params["success"]) {
                noOfRetryAttempts = 0; 
                canAttempt = false;

                // Takes 8 seconds or more from the start of this connection, or from the config
                // load, to the reply as a slow link; the flag follows the last connection.
                slowInternetConnectivity = (conAttemptEndTime - conAttemptStartTime) >= 8;
                if (onConnection != null) {
                    onConnection(true);
                }
            } else {
                timeLeft = 1;
                noOfRetryAttempts++;
                if (noOfRetryAttempts < MAX_RETRY_ATTEMPTS) {
                    UIManager.Instance.EnablePanel(PanelType.RetryConnection, true);
                    canAttempt = true;
                } else {
                    if (onConnection != null) {
                        onConnection(false);
                    }
                }
            }
        }
        /// <summary>
        /// Every response reaches onExtensionResponse first, and three commands also drive the UI
        /// here. A join_room response is shown as not authorized, and its error_code is logged.
        /// </summary>
        void OnExtensionResponse(Sfs2X.Core.BaseEvent evt) {
            string cmd = (string)evt.Params["cmd"];
            ISFSObject responseData = (Sfs2X.Entities.Data.SFSObject)evt.Params["params"];

            if (onExtensionResponse != null) {
                onExtensionResponse(cmd, responseData);
            }
            
            switch (cmd) {
                case "password_change_invalid": {
                        UIManager.Instance.ShowPopup(PopupManager.PopupType.ALERT, Constants.PASSWORD_CHANGED_INVALID);
                        break;
                    }
                case "password_change_success": {
                        UIManager.Instance.passwordChangePanel.gameObject.SetActive(false);
                        UIManager.Instance.ShowPopup(PopupManager.PopupType.ALERT, Constants.PASSWORD_CHANGED_MSG);
                        break;
                    }
                case "join_room": {
                        UIManager.Instance.ShowPopup(PopupManager.PopupType.ALERT, Constants.NOT_AUTHORIZED);
                        UnityEngine.Debug.Log("room join failed " + responseData.GetLong("error_code"));
                        break;
                    }
            }

        }

        /// <summary>
        /// When a config file loads, the connection timing restarts from this moment.
        /// </summary>
        void OnConfigFileLoaded(Sfs2X.Core.BaseEvent evt) {
            UnityEngine.Debug.Log("Config File Found ");
            conAttemptStartTime = Time.time;
        }

        void OnConfigFileLoadFailed(Sfs2X.Core.BaseEvent evt) {
            UnityEngine.Debug.Log("Config File Not Found");
        }

        /// <summary>
        /// Only fires when the local user leaves a game room. Departures of other users and lobby
        /// rooms are ignored.
        /// </summary>
        void OnUserLeaveRoom(Sfs2X.Core.BaseEvent evt) {
            Sfs2X.Entities.Room room = (Sfs2X.Entities.Room)evt.Params["room"];
            Sfs2X.Entities.User user = (Sfs2X.Entities.User)evt.Params["user"];

            if (room.IsGame && user.IsItMe) {
                if (onUserLeaveRoom != null) {
                    onUserLeaveRoom();
                }
            }
        }
        #endregion
        #region SERVER REQUESTS
        /// <summary>
        /// True once InitSmartFox has created a client, even before it connects.
        /// </summary>
        public static bool IsInitialized {
            get {
                return (sfs != null);
            }
        }
        public static bool IsConnected {
            get {
                if (sfs != null) {
                    return (sfs.IsConnected);
                }
                return false;
            }
        }
        /// <summary>
        /// The "mac_address" field carries the stored device ID from getSystemUniqueID, and
        /// "new_password" is sent empty to mark a normal login. The device type goes under both
        /// "device_type" and "dtype".
        /// </summary>
        public void SendLoginRequest(string username, string password) {
            ISFSObject dataMap = new SFSObject();
            dataMap.PutText("game_version", Application.version);
            string sysId = getSystemUniqueID(username);
            dataMap.PutText("mac_address", sysId);
            dataMap.PutText("new_password", string.Empty);
            dataMap.PutText("device_type", "D");
            dataMap.PutText("ip", GetLocalIPAddress);
            dataMap.PutText("loc", locationData);
            dataMap.PutText("dtype", "D");
            sfs.Send(new Sfs2X.Requests.LoginRequest(username, password, sfs.CurrentZone, dataMap));
        }
        /// <summary>
        /// Logs in with the new password as the credential, while the current password travels in
        /// "old_password". The server's answer comes back as the password_change extension
        /// responses handled above.
        /// </summary>
        internal void SendChangePassLoginRequest( string username, string curPassword, string newPassword) {
            ISFSObject dataMap = new SFSObject();
            dataMap.PutText("room_name", "TC1");
            dataMap.PutText("game_version", Application.version);
            string sysId = getSystemUniqueID(username);
            dataMap.PutText("mac_address", sysId);
            dataMap.PutText("old_password", curPassword);
            dataMap.PutText("new_password", newPassword);
            dataMap.PutText("device_type", "D");
            sfs.Send(new Sfs2X.Requests.LoginRequest(username, newPassword, sfs.CurrentZone, dataMap));
        }

        /// <summary>
        /// Returns the second captured output line of the last RunCmdCommand, or an empty string
        /// while fewer than two lines have been captured.
        /// </summary>
        string getProcessorID {
            get {
                string result= string.Empty;
                if (cmdOutput.Count>1) {
                    result = cmdOutput[1];
                }
                return result;
            }
        }


        List<string> cmdOutput = new List<string>();
        /// <summary>
        /// Output is cleared first, then lines are gathered asynchronously after this method
        /// returns. A reader of cmdOutput must wait until the command has finished.
        /// </summary>
        public void RunCmdCommand(string command) {
            cmdOutput.Clear();
            Process process = new Process();
            process.StartInfo.FileName = "cmd.exe";
            process.StartInfo.Arguments = "/c " + command;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;

            process.OutputDataReceived += new DataReceivedEventHandler(ProcessOutputHandler);
            process.ErrorDataReceived += new DataReceivedEventHandler(ProcessErrorHandler);

            // Once the command ends and its output is read, the process is released.
            process.EnableRaisingEvents = true;
            process.Exited += (sender, e) => { process.WaitForExit(); process.Dispose(); };
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();       
        }
        void ProcessOutputHandler(object sender, DataReceivedEventArgs e) {
            if (!string.IsNullOrEmpty(e.Data)) {
                cmdOutput.Add(e.Data);
            }
        }
        void ProcessErrorHandler(object sender, DataReceivedEventArgs e) {
            if (!string.IsNullOrEmpty(e.Data)) {
                UnityEngine.Debug.LogError("Error: " + e.Data + ":");
            }
        }
        /// <summary>
        /// On first run, writes the device identifier plus a time suffix to the file that
        /// getSystemUniqueID reads. Later runs leave the file as it is and only log its lines. The
        /// suffix is the whole milliseconds since 1970, taken from local time cut to the second, so
        /// it always ends in 000.
        /// </summary>
        void GenerateSystemUniqueID() {

            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0);

            DateTime cur = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                                       DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            TimeSpan elapsedTime = cur - epoch;
            string milliSec = elapsedTime.TotalMilliseconds.ToString("####");

            //Get the LocalAppData directory
            string sDataDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            string sGameData = sDataDir + "/MyGameFiles";
            string i_file = sGameData + "/pji.txt";

            //If the directory doesn't even exist,create it
            if (!Directory.Exists(sGameData)) {
                Directory.CreateDirectory(sGameData);
                DirectoryInfo di = new DirectoryInfo(sGameData);
                di.Attributes |= FileAttributes.Hidden;
            }

            //if the file doesn't exist,i.e., this is the first time
            //then create the file and store the cuid written to it
            //if the file exists then skip
            if (!File.Exists(i_file)) {
                using (StreamWriter sw = File.CreateText(i_file)) {
                    string cuidNew = SystemInfo.deviceUniqueIdentifier + "_" + milliSec;
                    sw.WriteLine(cuidNew);
                }
                //Make it read-only
                File.SetAttributes(i_file, FileAttributes.ReadOnly);
                //Make it hidden
                File.SetAttributes(i_file, FileAttributes.Hidden);

            } else {
                string[] lines = File.ReadAllLines(i_file);
                foreach (string line in lines) {
                    UnityEngine.Debug.Log(line);
                    UnityEngine.Debug.Log(EncryptionHelper.Encrypt(line));
                }
            }
        }

        /// <summary>
        /// Prefers the first line of the stored file and falls back to the raw device identifier
        /// when the file is missing. userName is not used.
        /// </summary>
        string getSystemUniqueID(string userName) {
            string sId = SystemInfo.deviceUniqueIdentifier;
            string sDataDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            string sGameData = sDataDir + "/MyGameFiles";
            string smachineId = sGameData + "/pji.txt";

            if (File.Exists(smachineId)) {
                string[] lines = File.ReadAllLines(smachineId);
                sId = lines[0];
            }
            UnityEngine.Debug.Log(sId);
            UnityEngine.Debug.Log(EncryptionHelper.Encrypt(sId));
            return sId;
        }

        /// <summary>
        /// Picks the fastest interface whose physical address is at least 12 characters long. For
        /// example, between a 100 Mbit and a 1 Gbit adapter, the 1 Gbit adapter's address wins.
        /// Returns empty if none qualifies.
        /// </summary>
        string GetMacAddress() {
            string macAddresses = string.Empty;
            long maxSpeed = -1;
            foreach (System.Net.NetworkInformation.NetworkInterface nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()) {
                UnityEngine.Debug.Log(
                    "Found MAC Address: " + nic.GetPhysicalAddress() +
                    " Type: " + nic.NetworkInterfaceType);

                string tempMac = nic.GetPhysicalAddress().ToString();
                if (nic.Speed > maxSpeed &&
                    !string.IsNullOrEmpty(tempMac) &&
                    tempMac.Length >= 12) {
                    UnityEngine.Debug.Log("New Max Speed = " + nic.Speed + ", MAC: " + tempMac);
                    maxSpeed = nic.Speed;
                    macAddresses = tempMac;
                }
            }
            return macAddresses;
        }
        public void SendLogoutRequest() {
            sfs.Send(new Sfs2X.Requests.LogoutRequest());
        }
        /// <summary>
        /// Called every 120 seconds after a room join. It sends the "dummy" extension command only
        /// while connected and in a game room.
        /// </summary>
        internal void SendNeverExpireSessionRequest() {
            if (sfs.IsConnected) {
                Sfs2X.Entities.Room room = sfs.LastJoinedRoom;
                if (room != null && room.IsGame) {
                    ISFSObject dataMap = new SFSObject();
                    SendExtensionRequest("dummy", dataMap);
                }
            }
        }
        /// <summary>
        /// Room joins go through the server extension as "join_room", not through a built-in join
        /// request. For example, JoinRoom("A", true, 30) sends game_type "P" and counter "30".
        /// </summary>
        public void JoinRoom(string roomName, bool printGame, int gameTime) {
            UnityEngine.Debug.Log("roomName: " + roomName + " type " + (printGame == true ? "P" : "D"));
            ISFSObject dataMap = new SFSObject();
            dataMap.PutText("room_name", roomName);
            dataMap.PutText("game_version", Application.version);
            dataMap.PutText("game_type", printGame == true ? "P" : "D");
            dataMap.PutText("counter", gameTime.ToString());
            UnityEngine.Debug.Log(gameTime);
            SendExtensionRequest("join_room", dataMap);
        }
        public void LeaveRoom() {
            Sfs2X.Entities.Room joinedRoom = sfs.LastJoinedRoom;
            sfs.Send(new Sfs2X.Requests.LeaveRoomRequest(joinedRoom));
        }  
        /// <summary>
        /// The request is scoped to the last joined room and sent over TCP.
        /// </summary>
        public void SendExtensionRequest(string cmd, ISFSObject requestData) {
            Sfs2X.Entities.Room joinedRoom = sfs.LastJoinedRoom;
            Sfs2X.Requests.IRequest request = new Sfs2X.Requests.ExtensionRequest(cmd, requestData, joinedRoom, false);
            sfs.Send(request);
        }
        #endregion

        public Sfs2X.Entities.User MySelf() {
            return sfs.MySelf;
        }
        public Sfs2X.Entities.User GetUserById(int userId) {
            return sfs.UserManager.GetUserById(userId);
        }

        /// <summary>
        /// Throws if no room has been joined yet.
        /// </summary>
        public string GetLastJoinedRoomName() {
            return sfs.LastJoinedRoom.Name;
        }
        internal string locationData;
        /// <summary>
        /// Set by OnConnection when connecting took 8 seconds or more.
        /// </summary>
        bool slowInternetConnectivity;
        public bool IsSlowInternetConnectivity {
            get {
                return slowInternetConnectivity;
            }
        }
        /// <summary>
        /// Listeners are removed before disconnecting so that the disconnect cannot trigger retry
        /// handling.
        /// </summary>
        public void OnApplicationQuit() {
            if (sfs.IsConnected) {
                sfs.RemoveAllEventListeners();
                sfs.Disconnect();
            }
        }
    }
}
