/// <summary>
/// The kinds of sound SoundsManager plays from its clip lists.
/// </summary>
public enum SoundType {
	accident,
	breaks,
	clung,
	horn
}
