/*
 * Billing demo screen on the disabled-feature base, adding nothing of its own.
 */
namespace VoxelBusters.NativePlugins.Demo {
    public class BillingDemo : NPDisabledFeatureDemo {
    }
}
