/*
 * Supplies a game clock that prefers network time. On its first Awake it records the local time
 * and starts a coroutine that queries an NTP server, retrying every 20 seconds until one reply
 * succeeds. getTime then adds the game time elapsed since that reply to the server time, or, while
 * no reply has come, adds the time since start to the local time. All state is static, so the
 * surviving instance and every caller share it.
 */
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    public static TimeManager instance;
    private static DateTime localTime;
    private static DateTime serverTime;
    private static float serverTimeOffset;
    private static bool serverTimeObtained;

    /// <summary>
    /// Keeps one instance across scene loads; a duplicate destroys its own GameObject and leaves the
    /// start time and the server query to the first.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        localTime = DateTime.Now;
        StartCoroutine(getServerTime());
    }

    void Update()
    {

    }
    public bool isServerTimeObtained()
    {
        return serverTimeObtained;
    }
    public DateTime getTime()
    {

        if (serverTimeObtained)
        {
            // serverTimeOffset holds Time.time from when the reply arrived; for example, a reply
            // at 12 s read at 30 s adds 18 s.
            return serverTime.AddSeconds(Time.time - serverTimeOffset);
        }
        return localTime.AddSeconds(Time.time);
    }
    IEnumerator getServerTime()
    {
        // A first query that succeeds ends the loop before any wait; a failed one stores the local
        // time as serverTime and tries again.
        serverTime = GetTime.now;
        while (!serverTimeObtained)
        {
            yield return new WaitForSeconds(20f);
            serverTime = GetTime.now;
        }
    }
    public static class GetTime
    {
        public static DateTime now
        {
            get
            {
                return CurrentTime();
            }
        }

        private static DateTime CurrentTime()
        {
            var ntpData = new byte[48];
            ntpData[0] = 0x1B;
            try
            {
                var addresses = Dns.GetHostEntry("pool.ntp.org").AddressList;
                var ipEndPoint = new IPEndPoint(addresses[0], 123);
                using var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                socket.Connect(ipEndPoint);
                socket.ReceiveTimeout = 3000;
                socket.Send(ntpData);
                socket.Receive(ntpData);
                socket.Close();
            }
            catch
            {
                // On any failure in the lookup, send or receive, the local clock is returned and
                // the flag stays false.
                serverTimeObtained = false;
                return DateTime.Now;
            }

            // Reads two big-endian 32-bit words at bytes 40 and 44 of the reply, whole seconds and
            // a fraction out of 2^32, and byte-swaps them.
            ulong intPart = BitConverter.ToUInt32(ntpData, 40);
            ulong fractPart = BitConverter.ToUInt32(ntpData, 44);

            intPart = SwapEndianness(intPart);
            fractPart = SwapEndianness(fractPart);

            // The fraction becomes milliseconds by multiplying by 1000 and dividing by 2^32, so
            // 0x80000000 gives 500 ms; the total is then added to the UTC epoch built below.
            var milliseconds = (intPart * 1000) + ((fractPart * 1000) / 0x100000000L);
            var networkDateTime = (new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddMilliseconds((long)milliseconds);

            // The offset is taken at reply time so that getTime adds only the game seconds elapsed
            // since then.
            serverTimeOffset = Time.time;
            serverTimeObtained = true;
            return networkDateTime.ToLocalTime();
        }

        static uint SwapEndianness(ulong x)
        {
            return (uint)(((x & 0x000000ff) << 24) +
                           ((x & 0x0000ff00) << 8) +
                           ((x & 0x00ff0000) >> 8) +
                           ((x & 0xff000000) >> 24));
        }
    }
}
