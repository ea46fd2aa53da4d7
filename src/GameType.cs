// Game type numbers compared with Commondata.current_game_type.
public class GameType
{
    // The ordinary mode, game type 1, which the code sets apart from all other types.
    public const int ClassicMode_ALL = 1;
}
