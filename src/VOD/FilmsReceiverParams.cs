namespace VOD
{
    // How a film list arrives.
    public class FilmsReceiverParams
    {
        // Step: the list so far, more to come; Complete: the whole list.
        public enum EListStep
        {
            Step,
            /// <summary>
            /// Only this value marks the last list of a request.
            /// </summary>
            Complete
        }
    }
}
