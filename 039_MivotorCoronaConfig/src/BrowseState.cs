/*
 * Two-value enum distinguishing a Begin browse state from a Poll state.
 */
namespace Mivotor.Corona.Config {
    public enum BrowseState {
        Begin,
        Poll
    }
}
