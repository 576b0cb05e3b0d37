/*
 * Lets an object be told which Pool it belongs to.
 */
namespace Ralrenix {
    public interface IPooling {
        void SetOwnPool(Pool pool);
    }
}
