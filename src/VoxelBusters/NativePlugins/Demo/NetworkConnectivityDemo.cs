/*
 * Network-connectivity demo screen on the disabled-feature base, adding nothing of its own.
 */
namespace VoxelBusters.NativePlugins.Demo {
    public class NetworkConnectivityDemo : NPDisabledFeatureDemo {
    }
}
