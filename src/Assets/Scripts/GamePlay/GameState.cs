/*
 * Keeps the game's current screen state in a static field. ChangeState stores the new value and
 * then broadcasts ChangedGameState with that state as the payload.
 */
using Leaf.Event;
using EvtaRio.Library;

public class GameState
{
   public enum State
    {
        None = 0,
        Logo = 1,
        Main = 2,
        GamePlay = 3,
        Loading = 4,
    }

    public static State NowState = State.None;

    public static void ChangeState(State state)
    {
        NowState = state;
        EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.ChangedGameState, state);
    }
}
