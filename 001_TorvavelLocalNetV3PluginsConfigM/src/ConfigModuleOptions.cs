namespace Torvavel.LocalNetV3.Plugins.ConfigModule {
  /// <summary>
  /// Options of config module.
  /// used to set or get options of config module and item.
  /// </summary>
  public class ConfigModuleOptions {
    /// <summary>
    /// Timeout for whole transfer in milisekonds.
    /// </summary>
    public const string TransferTimeout = "ConfigModule.TransferTimeout";
  }
}
