public enum Hour
{
    one = 0,
    two = 1,
    three = 2,
    four = 3,
    five = 4,
    six = 5,
    seven = 6,
    eight = 7,
    nine = 8,
    ten = 9,
    eleven = 10,
    twelve = 11,
}

public enum TimeOfDay
{
    am = 0,
    pm = 1,
}

public enum TimeState
{
    inbounds = 0,
    outOfBoundsAcceptable = 1,
    outOfBoundsUnacceptable = 2,
}
