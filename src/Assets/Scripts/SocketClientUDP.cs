/*
 * Wraps one UDP socket bound to a single peer. SendUDP sends a UTF-8 string and records 0 or the
 * socket error code. ReceiveUDP waits up to one second for a datagram and leaves its text, or an
 * error word, in response.
 */
using System.Net.Sockets;
using System.Text;

// client UDP du jeu : une requete, une reponse (1 seconde au plus)
public class SocketClientUDP {

	public int returnCode;
	public string response = string.Empty;
	private Socket socket;

	public bool Connect(string host, int port) {
		socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
		socket.ReceiveTimeout = 1000;
		// Connecting a UDP socket sends nothing; it only sets the default peer, so Connected is
		// true even when no server is listening.
		socket.Connect(host, port);
		return socket.Connected;
	}

	public int SendUDP(string data) {
		try {
			socket.Send(Encoding.UTF8.GetBytes(data));
			returnCode = 0;
		} catch (SocketException e) {
			returnCode = e.ErrorCode;
		}
		return returnCode;
	}

	public void ReceiveUDP() {
		byte[] buffer = new byte[8192];
		try {
			int nb = socket.Receive(buffer);
			response = Encoding.UTF8.GetString(buffer, 0, nb);
		} catch (SocketException e) {
			if (e.SocketErrorCode == SocketError.TimedOut || e.SocketErrorCode == SocketError.WouldBlock) {
				response = "Operation Timeout";
			} else if (e.SocketErrorCode == SocketError.ConnectionRefused) {
				// personne n'ecoute : Windows le dit ConnectionReset, Linux ConnectionRefused
				response = "ConnectionReset";
			} else {
				response = e.SocketErrorCode.ToString();
			}
		}
	}

	public void Close() {
		if (socket != null) {
			socket.Close();
			socket = null;
		}
	}
}
