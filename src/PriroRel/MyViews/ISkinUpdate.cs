namespace PriroRel.MyViews
{
    // A view that updates its colours and images when a skin is applied.
    interface ISkinUpdate
    {
        void ISkinUpdate_Update();
    }
}
