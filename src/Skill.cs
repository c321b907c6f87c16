/// <summary>
/// Base for token abilities tied to one token, with turn-start, pre-flip and post-flip hooks.
/// </summary>
public abstract class Skill {
    public PlayerToken token;

    public abstract void ApplyPostFlip();

    public abstract void ApplyPreFlip();

    public abstract void ApplyTurnStart();

    protected Skill(PlayerToken t) {
        token = t;
    }
}
