/// <summary>
/// Holds a revision date as one byte each for month, day and year.
/// </summary>
[System.Serializable]
public struct revision_date_format_t
{
    public byte month;
    public byte day;
    public byte year;
};
