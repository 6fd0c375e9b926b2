// Stand-in for the headset plugin's Unity bridge (UnityThinkGear), playing the device: connectWithRaw1/2
// open the reading file named by THINKGEAR_HEADSET1 / THINKGEAR_HEADSET2 and, on later frames (ticked by
// Engine.Frame, never inside the call), send the object named "ThinkGearManager" what the real plugin
// sends: the connect state, then one reading line a second (poor signal, attention, meditation, raw,
// blink, and the eight band values when the line has them). A line is
// `poorSignal attention meditation raw blink [delta theta lowAlpha highAlpha lowBeta highBeta lowGamma highGamma]`
// or `disconnected`, which reports a disconnect and pauses the file until the next connect; blank lines
// and lines starting with # are skipped; after the last line the last reading is sent again each second.
// Without a file (or with a missing one) the scan reports "not found" after a few seconds.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UnityThinkGear
{
    const float ScanSeconds = 3f;
    const float ReadingSeconds = 1f;

    static UnityThinkGear instance;
    GameObject boundManager;

    Headset headset1 = new Headset("1", "THINKGEAR_HEADSET1", "connected", "disconnected", "not found");
    Headset headset2 = new Headset("2", "THINKGEAR_HEADSET2", "STATE_CONNECTED", "STATE_DISCONNECTED", "STATE_NOT_FOUND");

    public static UnityThinkGear getInstance()
    {
        if (instance == null)
            instance = new UnityThinkGear();
        return instance;
    }

    public void connectWithRaw1()
    {
        Listen();
        headset1.Connect();
    }

    public void connectWithRaw2()
    {
        Listen();
        headset2.Connect();
    }

    public void disconnect1()
    {
        headset1.Stop();
    }

    // Engine.Reset drops the frame listeners, so every connect makes sure of this one. A new manager
    // (a new engine run: the old one is destroyed) starts both headsets afresh.
    void Listen()
    {
        GameObject manager = GameObject.Find("ThinkGearManager");
        if (manager != null && manager != boundManager)
        {
            headset1.Stop();
            headset2.Stop();
            boundManager = manager;
        }
        Engine.Frame -= Tick;
        Engine.Frame += Tick;
    }

    void Tick()
    {
        headset1.Tick(Time.unscaledDeltaTime);
        headset2.Tick(Time.unscaledDeltaTime);
    }

    class Headset
    {
        enum State { Off, Scanning, Connecting, Reading, Paused }

        static readonly string[] fields = { "PoorSignal", "Attention", "Meditation", "Raw", "Blink",
            "Delta", "Theta", "LowAlpha", "HighAlpha", "LowBeta", "HighBeta", "LowGamma", "HighGamma" };

        readonly string suffix, setting, connectedState, disconnectedState, notFoundState;
        State state = State.Off;
        List<string> lines;
        int next;
        string lastReading;
        float wait;

        public Headset(string suffix, string setting, string connectedState, string disconnectedState, string notFoundState)
        {
            this.suffix = suffix;
            this.setting = setting;
            this.connectedState = connectedState;
            this.disconnectedState = disconnectedState;
            this.notFoundState = notFoundState;
        }

        // After a `disconnected` line the file goes on from the next line; otherwise the file is opened anew.
        public void Connect()
        {
            if (state == State.Paused)
            {
                state = State.Connecting;
                return;
            }
            string path = Environment.GetEnvironmentVariable(setting);
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                Debug.Log("UnityThinkGear: headset " + suffix + " scanning, no reading file (" + setting + ")");
                state = State.Scanning;
                wait = ScanSeconds;
                return;
            }
            lines = new List<string>();
            foreach (string line in File.ReadAllLines(path))
                if (line.Trim().Length > 0 && !line.TrimStart().StartsWith("#"))
                    lines.Add(line.Trim());
            next = 0;
            lastReading = null;
            state = State.Connecting;
        }

        public void Stop()
        {
            state = State.Off;
            lines = null;
        }

        // The manager may call Connect from inside a message, so the state is settled before each send.
        public void Tick(float dt)
        {
            switch (state)
            {
                case State.Scanning:
                    wait -= dt;
                    if (wait <= 0f)
                    {
                        state = State.Off;
                        Send("receiveConnectState", notFoundState);
                    }
                    break;
                case State.Connecting:
                    state = State.Reading;
                    wait = ReadingSeconds;
                    Send("receiveConnectState", connectedState);
                    break;
                case State.Reading:
                    wait -= dt;
                    if (wait > 0f)
                        break;
                    wait += ReadingSeconds;
                    if (next < lines.Count)
                    {
                        string line = lines[next++];
                        if (line == "disconnected")
                        {
                            state = State.Paused;
                            Send("receiveConnectState", disconnectedState);
                            break;
                        }
                        lastReading = line;
                    }
                    if (lastReading != null)
                        SendReading(lastReading);
                    break;
            }
        }

        void SendReading(string line)
        {
            string[] values = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (values.Length < 5)
            {
                Debug.LogWarning("UnityThinkGear: headset " + suffix + " reading line needs five values: " + line);
                return;
            }
            int count = values.Length >= fields.Length ? fields.Length : 5;
            for (int i = 0; i < count; i++)
                Send("receive" + fields[i], values[i]);
        }

        void Send(string message, string value)
        {
            GameObject manager = GameObject.Find("ThinkGearManager");
            if (manager != null)
                manager.SendMessage(message + suffix, value);
        }
    }
}
