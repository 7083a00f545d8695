/*
 * Callback shape that passes only the sender and no event arguments.
 */
namespace LocalDelegate {
	public delegate void LocalHandler(object sender);
}
