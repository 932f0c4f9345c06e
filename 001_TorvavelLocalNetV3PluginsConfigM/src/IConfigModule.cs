using System;

using Torvavel.LocalNetV3.Shared;
using Torvavel.LocalNetV3.Shared.Remoting;

namespace Torvavel.LocalNetV3.Plugins.ConfigModule
{
    /// <summary>
    /// Represents a remote Configuration Module server.
    /// </summary>
    public interface IConfigModule : ILnNode, IDisposable
    {
        /// <summary>
        /// Returns an array of nodes that are connected to this module and
        /// that correspond to the attached configurable devices.
        /// </summary>
        LnNodeInfo[] GetConfigurableNodes();

        /// <summary>
        /// Opens a configuration dialog for a device corresponding to the given node info.
        /// </summary>
        IConfigurationDialog Open(LnNodeInfo nodeInfo, ushort lcid);
    }

    /// <summary>
    /// A configuration dialog provides access to the Configuration Module of the
    /// device corresponding to the given node info.
    /// </summary>
    public interface IConfigurationDialog : IDisposable
	{
		/// <summary>
		/// Resources that are dependent on the LCID given to IConfigModule.Open.
		/// </summary>
		ConfigModuleResources Resources { get; }

		/// <summary>
		/// Updates all items by sending an update request to the configurating device.
		/// </summary>
		void Refresh();

        /// <summary>
        /// Called when title has changed.
        /// </summary>
        event RemotingEventHandler TitleChanged;

        /// <summary>
        /// Called when a property or menu item changes.
		/// </summary>
		event RemotingEventHandler ItemChanged;

		/// <summary>
		/// Called when the device wants to play a beep sound.
		/// </summary>
		event RemotingEventHandler Beep;

		/// <summary>
		/// Called when the device wants to show a message box.
		/// </summary>
		event RemotingEventHandler ShowMessageBox;

		/// <summary>
		/// Called when a refresh has been finished.
		/// </summary>
		event RemotingEventHandler RefreshFinished;

		/// <summary>
		/// Sends the result of a message box.
		/// </summary>
		bool SendMessageBoxResult(ushort msgBoxId, ushort result);

		/// <summary>
		/// Sets a string value.
		/// </summary>
		bool SetStrItemValue(ushort itemId, string value);

		/// <summary>
		/// Sets a numeric value.
		/// </summary>
		bool SetNumItemValue(ushort itemId, ushort value);
	}
}
