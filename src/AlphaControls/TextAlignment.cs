/*
 * Holds a vertical and a horizontal text alignment, each set through a plain property, with both
 * axes centered by default.
 */
namespace AlphaControls
{
    public class TextAlignment
    {
        private VerticalAlignment vertical;
        private HorizontalAlignment horizontal;

        public VerticalAlignment Vertical
        {
            get
            {
                return this.vertical;
            }
            set
            {
                this.vertical = value;
            }
        }

        public HorizontalAlignment Horizontal
        {
            get
            {
                return this.horizontal;
            }
            set
            {
                this.horizontal = value;
            }
        }

        /// <summary>
        /// Both axes start centered, so a new instance needs no setup for centered text.
        /// </summary>
        public TextAlignment()
        {
            this.Vertical = VerticalAlignment.Center;
            this.Horizontal = HorizontalAlignment.Center;
        }

        /// <summary>
        /// Nested enums, referenced from outside as TextAlignment.VerticalAlignment and
        /// TextAlignment.HorizontalAlignment.
        /// </summary>
        public enum VerticalAlignment
        {
            Top,
            Center,
            Bottom,
        }

        public enum HorizontalAlignment
        {
            Left,
            Center,
            Right,
        }
    }
}
