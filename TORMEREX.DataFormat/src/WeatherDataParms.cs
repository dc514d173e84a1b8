/*
 * Holds the current weather readings as plain fields; TryParse copies them into Optional items
 * chosen by item name.
 */
namespace TORMEREX.DataFormat
{
    public class WeatherDataParms
    {
        public int AvgWindSpeed;

        public float Barometer;

        public float DailyRain;

        public int OutsideHumidity;

        public float OutsideTemperature;

        public int WindDirection;
    }
}
