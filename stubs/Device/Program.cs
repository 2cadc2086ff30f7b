// Stand-in for the device: its screen and touch as a console; one command a line on standard input.
using System;
using Android.Host;

namespace Cyrabex.Device
{
    public static class Program
    {
        /// <summary>
        /// CYRABEX_DEVICE_DATA and CYRABEX_DEVICE_ID override the device's data folder and id.
        /// </summary>
        public static void Main()
        {
            string data = Environment.GetEnvironmentVariable("CYRABEX_DEVICE_DATA");
            string id = Environment.GetEnvironmentVariable("CYRABEX_DEVICE_ID");
            if (!string.IsNullOrEmpty(data))
                DeviceHost.DataFolder = data;
            if (!string.IsNullOrEmpty(id))
                DeviceHost.DeviceId = id;
            DeviceHost.Launch(typeof(Cyrabex.Android.MainActivity).Assembly);
            Console.Write(DeviceHost.Screen());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length > 0)
                    Console.Write(DeviceHost.Execute(line));
            }
            DeviceHost.Stop();
        }
    }
}
