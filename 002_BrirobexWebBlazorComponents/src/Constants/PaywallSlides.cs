/*
 * Defines paywall carousel slides as private static SlideModel properties on nested classes, and
 * collects them by reflection. A caller passes a nested class's type, for example
 * typeof(PaywallSlides.Kiosk), and gets every slide that class declares. Image paths are built
 * from one shared static-content base path.
 */
using Brirobex.WebBlazor.Components.Models.Paywalls;
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
namespace Brirobex.WebBlazor.Components.Constants;
public static class PaywallSlides
{
    private const string PaywallsBasePath = "./_content/Brirobex.WebBlazor.Components/images/paywalls/";
    /// <summary>
    /// Finds only static non-public properties, so a slide must be declared private or internal
    /// static to be picked up. Each getter is invoked, and because the getters are
    /// expression-bodied, every call builds new SlideModel instances. Properties of other types,
    /// and any that return null, are dropped by the "as" cast and the null check. Slide order
    /// follows the order in which reflection returns the properties.
    /// </summary>
    public static IEnumerable<SlideModel> GetAllPaywallSlides(Type featureToGetSlidesFor)
        => from property in featureToGetSlidesFor.GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
           let value = property.GetValue(null) as SlideModel
           where value != null
           select value;

    /// <summary>
    /// To use these slides:
    /// <list type="number">
    /// <item>
    /// Save them in the <c>Brirobex.WebBlazor.Components/images/paywalls/</c> folder of the repository
    /// </item>
    /// <item>
    /// Change the <c>.../icons/icon.png</c> to <c>X.png</c>, where <c>X</c> is the name of the image you are interested in
    /// </item>
    /// <item>
    /// Save this file.
    /// </item>
    /// </list>
    /// </summary>
    public static class StoryBook
    {
        /// <summary>
        /// This is a constant concatenation of two constants, giving PaywallsBasePath plus
        /// "storybook/".
        /// </summary>
        private const string StoryBookBasePath = PaywallsBasePath + "storybook/";

        /// <summary>
        /// Uses the two-argument constructor, with the header text taken from the resource file.
        /// </summary>
        private static SlideModel Slide1 => new(
            $"{StoryBookBasePath}paywall_image_1.gif",
            Resources.Resource.PremiumToUnlockThisFeature
            );

        private static SlideModel Slide2 => new(
            $"{StoryBookBasePath}paywall_image_2.gif",
            "A whole new header!",
            "Wowee the text can change. I'm a paragraph"
            );

        /// <summary>
        /// Passes a null header to show how the slide renders without one.
        /// </summary>
        private static SlideModel Slide3 => new(
            $"{StoryBookBasePath}paywall_image_3.jpg",
            null,
            "Only paragraph (header null, so default)"
            );

        private static SlideModel Slide4 => new(
            $"{StoryBookBasePath}paywall_image_4.jfif",
            "Please see",
            "Constants/PaywallSlides.cs"
            );
        private static SlideModel Slide5 => new(
            $"{StoryBookBasePath}paywall_image_5.avif",
            "For how to change these images",
            "And this text"
            );
        private static SlideModel Slide6 => new(
            $"{StoryBookBasePath}paywall_image_6.webp",
            "Images can be of pretty much any type",
            "And images with no background can work too, like this one here"
            );
        /// <summary>
        /// Passes a null image path to show a slide with text only.
        /// </summary>
        private static SlideModel Slide7 => new(
            null, "Here's what happens",
            "When there's no image"
            );

        /// <summary>
        /// Reuses the first image and pairs it with overlong text to test how the carousel handles
        /// overflow.
        /// </summary>
        private static SlideModel Slide8 => new(
            $"{StoryBookBasePath}paywall_image_1.gif",
            "Here's a lot of text in both the heading, as well as the body.",
            "Realistically, this is *more* than the limit of what the marketing team needs from this component. As such, it should be fine for it to go off screen, so long as the carousel and the buttons still work." +
            "Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud exercitation ullamcolaboris nisi ut aliquip ex ea commodo consequat. Duis aute irure dolor in reprehenderit in voluptate velit esse cillum dolore eu fugiat nulla pariatur. Excepteur sint occaecat cupidatat non proident, sunt in culpa qui officia deserunt mollit anim id est laborum."
            );

        private static SlideModel Slide9 => new(
           $"{StoryBookBasePath}paywall_image_7.png",
           "Thank you for touring this component",
           "Hopefully it's working as expected. There should be no 'Next' button down there anymore."
           );
    }

    public static class Kiosk
    {
        /// <summary>
        /// The only slide in this class, so GetAllPaywallSlides(typeof(PaywallSlides.Kiosk)) yields
        /// exactly one slide.
        /// </summary>
        private static SlideModel Slide => new(
            PaywallsBasePath + "kiosk/kiosk_pay_wall.png",
            Resources.Resource.PremiumToUnlockThisFeature);
    }
}
