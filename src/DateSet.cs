/*
 * Holds one checklist row for list binding: its label, label color, status image path, result text
 * and result color. Each value is settable after construction so the window can update a row in
 * place.
 */
namespace VideoGuard
{
    public class DateSet
    {
        public DateSet(string state, string color_1, string imageurl, string result, string color_2)
        {
            this.state = state;
            this.color_1 = color_1;
            this.imageurl = imageurl;
            this.result = result;
            this.color_2 = color_2;
        }

        public string color_1 { get; set; }

        public string color_2 { get; set; }

        public string imageurl { get; set; }

        public string result { get; set; }

        public string state { get; set; }
    }
}
