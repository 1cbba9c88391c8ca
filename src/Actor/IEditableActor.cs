namespace AlriLin.Actor {
    /// An actor that can switch between play and edit, within an area.
    public interface IEditableActor {
        IArea Area { get; }

        void Play();
        void Edit();
    }
}
