// Stand-in for the location web service that DayTimeColorManager asks for the phone's position.
// It listens on 127.0.0.1 and answers every GET with one comma-separated line whose 8th and 9th
// fields are the latitude and longitude given on its command line.
// Usage: LocationServer PORT LATITUDE LONGITUDE
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class LocationServer
{
    public static void Main(string[] args)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine("location service on 127.0.0.1:" + args[0]);
        Serve(listener, Answer(args[1], args[2]));
    }

    /// <summary>The service's line: quoted fields, with the position in the 8th and 9th.</summary>
    public static string Answer(string latitude, string longitude)
    {
        return "\"OK\",\"127.0.0.1\",\"ZZ\",\"Nowhere\",\"\",\"\",\"\",\"" + latitude + "\",\"" + longitude + "\",\"UTC\"";
    }

    /// <summary>Answers each request with the line, until the listener stops.</summary>
    public static void Serve(TcpListener listener, string answer)
    {
        byte[] body = Encoding.ASCII.GetBytes(answer);
        byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
        while (true)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            {
                // The request line and its headers end with an empty line.
                StreamReader request = new StreamReader(stream, Encoding.ASCII);
                while (!string.IsNullOrEmpty(request.ReadLine())) { }
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
        }
    }
}
