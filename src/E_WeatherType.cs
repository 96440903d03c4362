/// <summary>
/// WeatherManager reads its weathers in this order.
/// </summary>
public enum E_WeatherType
{
    Sunny,
    Cloudy,
    Windy,
    Foggy,
    Rainy,
    Stormy,
    Tempest
}
