namespace AlriLin.Actor {
    /// Marks the area that an editable actor belongs to. It has no members: each game gives its own.
    public interface IArea {
    }
}
