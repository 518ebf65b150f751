/// <summary>
/// Lists the tile states; NA is zero, so an unset Status reads as NA.
/// </summary>
public enum Status
{
    NA,
    READY,
    ERASED,
    SWAPPING,
    SWAPBACK,
    DROPPING,
    MATCHING,
    SHUFFLING
}
