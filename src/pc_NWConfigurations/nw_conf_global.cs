namespace pc_NWConfigurations
{
    /// <summary>
    /// Shared values for the configuration tool; computer_protocol imports it with using static.
    /// </summary>
    public static class nw_conf_global
    {
    }
}
