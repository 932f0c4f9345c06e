using System;

namespace Torvavel.LocalNetV3.Shared {
	/// <summary>
	/// Basic structure containig Information about a LN-Node
	/// </summary>
	[Serializable]
	public struct LnNodeInfo {
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the LnNodeInfo structure
		/// </summary>
		/// <param name="nodeId">NodeType of the node</param>
		/// <param name="deviceId">DeviceType of the node</param>
		public LnNodeInfo(byte nodeId, byte deviceId) {
			// nodeId and deviceId are stored as NodeType and DeviceType.
			NodeType = nodeId;
			DeviceType = deviceId;
		}
		#endregion

		#region Static functions
		#region Node Group Determination
		/// <summary>
		/// Describes which group of NodeTypes representates a Node
		/// </summary>
		public enum NodeGroup {
			/// <summary>
			/// nodeType out of range
			/// </summary>
			None = 0,
			/// <summary>
			/// An Broadcast-Node (0)
			/// </summary>
			Broadcast = 1,
			/// <summary>
			/// An Busmaster-Node (1)
			/// </summary>
			BusMaster = 2,
			/// <summary>
			/// An OLD Busslave-Node (2)
			/// </summary>
			Busslave = 3,
			/// <summary>
			/// A Fernregler-Node (5..8)
			/// </summary>
			Fernregler = 4,
			/// <summary>
			/// A Interface-Box-Node (9..13)
			/// </summary>
			Interface = 5,
			/// <summary>
			/// A Windows-PC-Node (14..15)
			/// </summary>
			WindowsPc = 6,
			/// <summary>
			/// A Windows-PC-Programm-Node (16..20)
			/// </summary>
			WindowsPcProgramm = 7,
			/// <summary>
			/// A Peripheral-Node (21..24)
			/// </summary>
			Peripherie = 8,
			/// <summary>
			/// A Gate-Node (28..31)
			/// </summary>
			Gate = 9,
			/// <summary>
			/// A Vorschub-Node (32..35)
			/// </summary>
			Vorschub = 10,
			/// <summary>
			/// A Bedienfeld-Node (51..61)
			/// </summary>
			Bedienfeld = 11,
			/// <summary>
			/// An Admin-Node (67..70)
			/// </summary>
			Admin = 12,
			/// <summary>
			/// A Windows-PC-Node (71..74)
			/// </summary>
			WindowsPc2 = 13,
			/// <summary>
			/// Special Devices (240..254)
			/// </summary>
			SpecialDevices = 14
		}

		/// <summary>
		/// Determines the NodeGroup of this Node instance
		/// </summary>
		/// <returns>The NodeGroup of this instance</returns>
		public NodeGroup GetNodeGroup() {
			return GetNodeGroup(this.NodeType);
		}

		/// <summary>
		/// Determines the NodeGroup for a given NodeType
		/// </summary>
		/// <param name="nodeType">The NodeType to determine its NodeGroup</param>
		/// <returns>The NodeGroup of the given nodeType</returns>
		public static NodeGroup GetNodeGroup(byte nodeType) {
			// Node types outside every range stay None: 3–4, 25–27, 36–50, 62–66, 75–239 and 255.
			// Enum values are not node types; Broadcast is 1 for node type 0.
			NodeGroup result = NodeGroup.None;

			// The ranges are inclusive and do not overlap, so the order of the checks does not
			// change the result.
			if (nodeType == 0)
				result = NodeGroup.Broadcast;
			else if (nodeType == 1)
				result = NodeGroup.BusMaster;
			else if (nodeType == 2)
				result = NodeGroup.Busslave;
			else if (nodeType >= 5 && nodeType <= 8)
				result = NodeGroup.Fernregler;
			else if (nodeType >= 9 && nodeType <= 13)
				result = NodeGroup.Interface;
			else if (nodeType >= 14 && nodeType <= 15)
				result = NodeGroup.WindowsPc;
			else if (nodeType >= 16 && nodeType <= 20)
				result = NodeGroup.WindowsPcProgramm;
			else if (nodeType >= 21 && nodeType <= 24)
				result = NodeGroup.Peripherie;
			else if (nodeType >= 28 && nodeType <= 31)
				result = NodeGroup.Gate;
			else if (nodeType >= 32 && nodeType <= 35)
				result = NodeGroup.Vorschub;
			else if (nodeType >= 51 && nodeType <= 61)
				result = NodeGroup.Bedienfeld;
			else if (nodeType >= 67 && nodeType <= 70)
				result = NodeGroup.Admin;
			else if (nodeType >= 71 && nodeType <= 74)
				result = NodeGroup.WindowsPc2;
			else if (nodeType >= 240 && nodeType <= 254)
				result = NodeGroup.SpecialDevices;
			return result;
		}
		#endregion

		/// <summary>
		/// Returns an empty instance filled with 0
		/// </summary>
		public static LnNodeInfo Empty { get { return empty; } }
		/// <summary>
		/// Both fields are zero, so Empty falls into the Broadcast group.
		/// </summary>
		private static readonly LnNodeInfo empty = new LnNodeInfo();

		#region Operator overloads
		/// <summary>
		/// Indicates wherder two instances contains the same values
		/// </summary>
		/// <param name="first">First LnNodeInfo structure</param>
		/// <param name="second">Second LnNodeInfo structure</param>
		/// <returns></returns>
		public static bool operator ==(LnNodeInfo first, LnNodeInfo second) {
			// Both NodeType and DeviceType must match.
			return	first.NodeType	== second.NodeType &&
					first.DeviceType == second.DeviceType;
		}

		/// <summary>
		/// Indicates wherder two instances contains the same values
		/// </summary>
		/// <param name="first">First LnNodeInfo structure</param>
		/// <param name="second">Second LnNodeInfo structure</param>
		/// <returns></returns>
		public static bool operator !=(LnNodeInfo first, LnNodeInfo second) {
			return ! (first == second);
		}
		#endregion
		#endregion

		#region Override functions
		/// <summary>
		/// Retrieves a text containing the public data fields
		/// </summary>
		/// <returns></returns>
		public override string ToString() {
			// Both values are shown as two hex digits. For example, (0x15, 0x03) gives "Node (15,
			// 03)".
			return string.Format("Node ({0}, {1})", this.NodeType.ToString("X2"), this.DeviceType.ToString("X2") );
		}
		#endregion
		#region Public data fields

		/// <summary>
		/// Represents the NodeType of the node. This value indicates which group and number this
		/// node has.
		/// </summary>
		public readonly byte NodeType;

		/// <summary>
		/// Represents the DeviceType of the node. This value indicates which device type this
		/// node represents
		/// </summary>
		public readonly byte DeviceType;
		#endregion
	}
}
