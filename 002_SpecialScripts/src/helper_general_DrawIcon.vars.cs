public partial class helper_general_DrawIcon
{
    public string icon;
    public float hm;
}
