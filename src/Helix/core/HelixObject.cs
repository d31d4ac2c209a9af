namespace drasalix.helix.core {
	/// <summary>
	/// What a connected object places: a component or a bar. getObject() is the user's object
	/// behind it (the HComponent of a component, the user object of a bar).
	/// </summary>
	public interface HelixObject {
		object getObject();
	}
}
