namespace VOD
{
    // Where a film list belongs in the VOD tree; the providers hand it back with the list.
    public class VodPath
    {
    }
}
