/*
 * Contract for the data behind one tree view item. This includes LocalNet node info, database PV
 * system, device and channel records, display text, colour and bold flag, a link, an IP address, a
 * channel list, and parent and own IDs for placing the item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torvavel.Solar.DatCom.Database;
using LidorSystems.IntegralUI;
using LidorSystems.IntegralUI.Lists.Style;
using Torvavel.LocalNetV3.Shared;

namespace Torvavel.Solar.DatCom.SolarAccess.Interfaces
{
	public interface ITreeInfoObject
	{
		/// <summary>
		/// No setters take these bytes directly. The only LocalNet setters take whole LnNodeInfo
		/// objects.
		/// </summary>
		byte GetLnNodeType();
		byte GetLnDeviceType();
        byte GetLnSubNodeType();
		ListItemColorStyle GetTreeViewItemColorStyle();
		string GetTreeViewItemNodeText();
		DBPVSystem GetDBPVSystem();
		DBDevice GetDBDevice();
		Int32 GetChannelID();
		DBChannelDescription GetChannelDescription();

		void SetChannelID(Int32 channelID);
		void SetLnSubNodeInfo(LnNodeInfo lnSubNodeInfo);
		void SetDBDevice(DBDevice dbDevice);
		void SetDBPVSystem(DBPVSystem DBPVSys);
		void SetLnNodeInfo(LnNodeInfo lnNodeInfo);
		void SetTreeViewItemColorStyle(ListItemColorStyle colorStyle);
		void SetTreeViewItemNodeText(string nodeText);
		void SetChannelDescription(DBChannelDescription desc);

		string GetLink();
		void SetLink(string link);

		String GetIpAddress();
		void SetIpAddress(String ipAddress);

		/// <summary>
		/// There are three ways to fill the channel list: from a device list or a single device
		/// with a channel and table level, or from one description. All are read back through
		/// GetChannelList.
		/// </summary>
		void SetChannelList(IList<DBDevice> devices, Int32 channel, string tableLevel);
		void SetChannelList(DBDevice dev, Int32 channel, string tableLevel);

		void SetChannelList(DBChannelDescription channel);

		List<DBChannelDescription> GetChannelList();


		/// <summary>
		/// The parent ID and the item's own ID are plain ints.
		/// </summary>
		int GetParentId();
		void SetParentId(int parent);
		int GetId();
		void SetId(int id);
		bool GetBold();
		void SetBold(bool bold);

		List<LnNodeInfo> GetLnNodeInfoList();
		/// <summary>
		/// The setter takes an untyped ArrayList, but the getter returns List&lt;LnNodeInfo&gt;. As
		/// a result, element types are not checked at compile time.
		/// </summary>
		void SetLnNodeInfoList(ArrayList infoList);
	}
}
