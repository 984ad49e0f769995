/*
 * Wraps Windows network adapter control: WMI queries on Win32_NetworkAdapter find adapters by
 * their Name property and read NetEnabled, and the WMI Enable and Disable methods switch them.
 * 打开网络 and 关闭网络 chain these steps: check the state by name, fetch the adapter object, invoke the
 * method, show the outcome in a message box, and return true when the call raised no exception or
 * the adapter already was in the wanted state. NetworkInterfaceLoopback uses the separate
 * System.Net.NetworkInformation API instead of WMI.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Net.NetworkInformation;
using System.Windows;

namespace UnrealHub.Procedure
{
    internal class NetWorkControl
    {

        /// <summary>
        ///列出网卡类型
        /// </summary>
        public void NetWorkList()
        {


            string wmistr = "SELECT * From Win32_NetworkAdapter";//列出所有网卡
            using ManagementObjectSearcher mos = new ManagementObjectSearcher(wmistr);
            using ManagementObjectCollection moc = mos.Get();
            List<string> lisContent = new List<string>();

            foreach (ManagementObject mo in moc)
            {
                lisContent.Add(mo["Name"].ToString());

            }
        }


        /// <summary>
        /// Returns the Name of the first interface, in the order GetAllNetworkInterfaces lists
        /// them, that is Up and not loopback; with several active adapters only the first is
        /// reported, and an empty string means none qualified. Names from this API need not equal
        /// the WMI Name property matched by the other methods.
        /// </summary>
        public string NetworkInterfaceLoopback()
        {
            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface networkInterface in networkInterfaces)
            {
                if (networkInterface.OperationalStatus == OperationalStatus.Up && networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    Console.WriteLine($"当前上网网卡名称：{networkInterface.Name}");
                    return networkInterface.Name;
                }
            }
            return "";
        }

        /// <summary>
        /// 禁用网卡
        /// </summary>
        public bool DisableNetWork(ManagementObject network)
        {
            try
            {
                // Any exception from the WMI call, including the one raised when network is null,
                // is swallowed and reported as false, so callers cannot tell a missing adapter
                // from a refused call.
                network.InvokeMethod("Disable", null);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }


        /// <summary>
        /// 启用网卡
        /// </summary>
        public bool EnableNetWork(ManagementObject network)
        {
            try
            {
                network.InvokeMethod("Enable", null);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }

        }

        /// <summary>
        /// 判断网卡逻辑启用状态
        /// </summary>
        public bool NetWorkState(string netWorkName)
        {
            string wmistr = "SELECT * From Win32_NetworkAdapter";//列出所有网卡
            using ManagementObjectSearcher mos = new ManagementObjectSearcher(wmistr);
            using ManagementObjectCollection moc = mos.Get();
            foreach (ManagementObject mo in moc)
            {
                // The first adapter whose Name matches decides; a NetEnabled value that is null or
                // not a bool counts as disabled, and an unknown name also gives false.
                if (mo["Name"].ToString() == netWorkName) return mo["NetEnabled"] as bool? == true;
            }
            return false;
        }



        /// <summary>
        /// 获取指定网卡的ManagementObject
        /// </summary>
        /// <param name="networkname">网卡名称</param>
        /// <returns>返回网卡对象</returns>
        public ManagementObject NetWork(string networkname)
        {
            string wmistr = "SELECT * From Win32_NetworkAdapter";//列出所有网卡
            using ManagementObjectSearcher mos = new ManagementObjectSearcher(wmistr);
            using ManagementObjectCollection moc = mos.Get();
            foreach (ManagementObject mo in moc)
            {
                // Exact, case-sensitive name match; null means no adapter matched.
                if (mo["Name"].ToString() == networkname) return mo;
            }
            return null;
        }



        /// <summary>
        /// Trace for an unknown name: NetWorkState returns false, NetWork returns null,
        /// EnableNetWork catches the resulting exception and returns false, so the failure message
        /// appears and false is returned. An adapter already enabled is left alone and counts as
        /// success.
        /// </summary>
        public bool 打开网络(string 网络名称)
        {
            if (!NetWorkState(网络名称))
            {
                if (!EnableNetWork(NetWork(网络名称)))
                {
                    _ = MessageBox.Show("开启网卡失败!");

                    NetWorkList();
                    return false;
                }
                else
                {
                    _ = MessageBox.Show("开启网卡成功!");

                    NetWorkList();
                    return true;
                }
            }
            else
            {
                _ = MessageBox.Show("网卡己开启!");

                NetWorkList();
                return true;
            }
        }

        public bool 关闭网络(string 网络名称)
        {
            // For an unknown name NetWorkState returns false, so the else branch reports the
            // adapter as already disabled and returns true without any WMI call.
            if (NetWorkState(网络名称))
            {
                if (!DisableNetWork(NetWork(网络名称)))
                {
                    _ = MessageBox.Show("禁用网卡失败!");
                    NetWorkList();
                    return false;
                }
                else
                {
                    _ = MessageBox.Show("禁用网卡成功!");

                    NetWorkList();
                    return true;
                }
            }
            else
            {
                _ = MessageBox.Show("网卡己禁用!");


                NetWorkList();
                return true;
            }

        }
    }
}
