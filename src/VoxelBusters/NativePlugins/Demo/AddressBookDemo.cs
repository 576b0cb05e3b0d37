/*
 * Address-book demo screen on the disabled-feature base, declaring contact, picture and
 * scroll-view fields with 150-unit rows and a 50-contact cap.
 */
namespace VoxelBusters.NativePlugins.Demo {
    public class AddressBookDemo : NPDisabledFeatureDemo {
        private float m_eachColumnWidth;
        private AddressBookContact[] m_contactsInfo;
        private UnityEngine.Texture[] m_contactPictures;
        private VoxelBusters.Utility.GUIScrollView m_contactsScrollView;
        private float m_eachRowHeight = 150f;
        private int m_maxContactsToRender = 50;
    }
}
