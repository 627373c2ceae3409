/*
 * Lazily created singleton. On first request it connects to a local TCP server, starts a
 * background thread that logs each line the server sends, and writes one JSON greeting line. The
 * connect blocks; if it throws, the exception leaves getInstance and no instance is stored.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public class SBNetController {
    private const int READ_BUFFER_SIZE = 1024;

    private byte[] readBuffer = new byte[READ_BUFFER_SIZE];
    public string strMessage = string.Empty;

    private static SBNetController mSBNetController;

    private SBNetController() {
        client = new TcpClient("127.0.0.1", 8907);
        // SendTimeout is in milliseconds, so a write that blocks longer than 2 ms fails.
        client.SendTimeout = 2;

        reader = new StreamReader(client.GetStream());
        writer = new StreamWriter(client.GetStream());
        worker = new Thread(new ThreadStart(onLoop));
        worker.Start();

        sayHello();
    }

    public static SBNetController getInstance() {
        if (mSBNetController == null) mSBNetController = new SBNetController();
        return mSBNetController;
    }

    TcpClient client;
    StreamReader reader;
    StreamWriter writer;

    /// <summary>
    /// Runs on the worker thread. ReadLine returns null when the server closes the stream, which
    /// ends the loop; an I/O error is logged instead.
    /// </summary>
    void onLoop() {
        try {
            string line;
            while ((line = reader.ReadLine()) != null) {
                Debug.Log(line);
            }
        } catch (Exception e) {
            Debug.Log("Net Error:" + e);
        }
    }

    Thread worker;

    void sayHello() {
        if (writer != null) { writer.WriteLine("{\"userID\":1234}"); writer.Flush(); }
    }

    static void Main() {
        Console.WriteLine("asdfafd");
    }
    static void Log(string content) {
        Console.WriteLine(content);
    }
}
