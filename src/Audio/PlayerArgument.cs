namespace AlriLin.Audio {
	/// <summary>
	/// facade class of arguments to pass to the <see cref="SePlayer"/> or <see cref="BgmPlayer"/>.
	/// </summary>
	public class PlayerArgument {
		public readonly ClipScriptableObject Clip;
		public readonly SourcePool Pool;

		public PlayerArgument(ClipScriptableObject clip, SourcePool pool) {
			Clip = clip;
			Pool = pool;
		}
	}
}
