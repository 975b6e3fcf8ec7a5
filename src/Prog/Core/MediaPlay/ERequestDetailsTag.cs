namespace Prog.Core.MediaPlay
{
    // The caller's tag of a details request (a film's streams or details), handed back with the answer.
    public enum ERequestDetailsTag
    {
    }
}
