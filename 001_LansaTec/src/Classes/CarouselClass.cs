namespace LansaTec.Classes
{
    /// <summary>
    /// One slide of a carousel: its image and its background colour.
    /// </summary>
    public class CarouselClass
    {
        public string Source { get; set; }

        public string Color { get; set; }
    }
}
