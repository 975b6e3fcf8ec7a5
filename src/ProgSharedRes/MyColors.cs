namespace ProgSharedRes
{
    // The UI's colours under their shared-resources name: JalneRia.MyColors itself (its statics, inherited).
    public class MyColors : JalneRia.MyColors
    {
    }
}
