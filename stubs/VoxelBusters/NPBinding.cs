// Stand-in for Voxel Busters' Native Plugins entry points (NPBinding, NPSettings): the store, alert
// dialogs, sharing and the game-services sign-in of the device, without any OS behind them.
namespace VoxelBusters.NativePlugins
{
	public static class NPBinding
	{
		public static Billing Billing { get; } = new Billing();
		public static UI UI { get; } = new UI();
		public static Sharing Sharing { get; } = new Sharing();
		public static GameServices GameServices { get; } = new GameServices();
	}

	// The plugin's settings asset. The host fills Products with the app's store products.
	public static class NPSettings
	{
		public static BillingSettings Billing { get; } = new BillingSettings();
	}

	public class BillingSettings
	{
		public BillingProduct[] Products { get; set; } = new BillingProduct[0];
	}
}
