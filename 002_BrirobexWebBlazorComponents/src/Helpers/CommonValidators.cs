using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Text.RegularExpressions;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Utils;
using Resource = Brirobex.WebBlazor.Components.Resources.Resource;

namespace Brirobex.WebBlazor.Components.Helpers;

/// <summary>
/// A class to hold reusable validation methods,
/// applied to user inputs for client-side validation.
/// </summary>
public static class CommonValidators
{
    /// <summary>
    /// Built lazily on first use and then reused. The lazy assignment is not synchronised, so two
    /// threads may each build one, and either result is equivalent.
    /// </summary>
    private static Regex _firstNameRegex;
    private static Regex _lastNameRegex;
    
    /// <summary>
    /// Returns a Required string validator. Takes in a max length required check.
    /// </summary>
    public static Func<string, string> RequiredStringWithMaxLengthValidator(int maxLength) =>
        s =>
        {
            // Whitespace-only input counts as missing, but the length check counts the untrimmed
            // string.
            if (string.IsNullOrWhiteSpace(s)) return Resource.Required;
            if (s.Length > maxLength) return string.Format(Resource.ValidationMaxCharLengthExceeded, maxLength);
            return null;
        };
    
    /// <summary>
    /// Returns a validator for strings. Takes in a max length required check
    /// This differs from <see cref="RequiredStringWithMaxLengthValidator"/> as it allows for empty strings.
    /// </summary>
    public static Func<string, string> OptionalStringWithMaxLengthValidator(int maxLength) =>
        s =>
        {
            if (string.IsNullOrWhiteSpace(s)) return null;
            if (s.Length > maxLength) return string.Format(Resource.ValidationMaxCharLengthExceeded, maxLength);
            return null;
        };

    /// <summary>
    /// Returns a generic name validator. Takes in a maxlength check.
    /// </summary>
    public static Func<string, string> NameWithMaxLengthValidator(int maxLength) =>
        s =>
        {
            if (string.IsNullOrWhiteSpace(s)) return Resource.Required;
            // Blank input is rejected before this call, so the shared check never sees null.
            return ValidateNameAndLength().Invoke(s, maxLength);
        };

    public static Func<string, string> FirstNameWithMaxLengthValidator(int maxLength) =>
        s =>
        {
            if (string.IsNullOrWhiteSpace(s)) return Resource.Required;
            // Unlike the other name validators, this one rejects any inner space, so compound
            // first names are refused.
            if (s.Any(char.IsWhiteSpace)) return Resource.FirstNameCannotHaveWhitespace;
            return ValidateNameAndLength().Invoke(s, maxLength);
        };

    public static Func<string, string> OptionalNameWithMaxLengthValidator(int maxLength) =>
        s => string.IsNullOrWhiteSpace(s) ? null : ValidateNameAndLength().Invoke(s, maxLength);
    
    public static Func<T, string> RequiredEnum<T>(bool allowDefault = false) where T : struct, Enum =>
        e =>
        {
            // When allowDefault is true, the default value passes only if it is a defined member.
            // Values cast from undefined integers always fail.
            if (!e.Equals(default(T)) || allowDefault)
                if (Enum.IsDefined(e))
                    return null;

            return Resource.Required;
        };

    /// <summary>
    /// Returns a validator that requires a non-empty string.
    /// Uses the given error message, or the default required message.
    /// </summary>
    public static Func<string, string> Required(string errorMessage = null) =>
        s =>
        {
            if (!string.IsNullOrWhiteSpace(s)) return null;
            return errorMessage ?? Resource.Required;
        };

    public static Func<string, string> OptionalEmail() =>
        s => string.IsNullOrWhiteSpace(s) ? null : Email().Invoke(s);

    /// <summary>
    /// Returns the given validation, or, when errors are given, a validator
    /// that shows the localized description of the first <see cref="ErrorCode"/>.
    /// </summary>
    public static Func<string, string> ValidateIncludingExtraErrors(
        Func<string, string> validation, List<ErrorCode> errors = null)
    {
        // A null or empty error list keeps the normal validation. Otherwise the input is ignored
        // and only the first error code is shown.
        if (!(errors?.Count > 0))
        {
            return validation;
        }

        // The error list is captured by reference, so later changes to it affect this validator.
        return _ => errors.First().GetLocalizedDescription();
    }


    /// <summary>
    /// Returns a validator that checks if the given string is "Required" and is a valid email format.
    /// </summary>
    public static Func<string, string> Email() =>
        s =>
        {
            if (string.IsNullOrWhiteSpace(s)) return Resource.Required;

            // Trimming lets surrounding spaces pass here. A trailing dot is rejected because
            // MailAddress accepts it.
            var trimmedEmail = s.Trim();

            if (trimmedEmail.EndsWith(".")) return Resource.InvalidEmailPrompt;

            try
            {
                var addr = new MailAddress(s);
                return addr.Address == trimmedEmail
                    ? null
                    : Resource.InvalidEmailPrompt;
            }
            catch
            {
                return Resource.InvalidEmailPrompt;
            }
        };

    public static Func<string, string> IsoLetterCode(int length) =>
        s =>
        {
            if (string.IsNullOrWhiteSpace(s)) return Resource.Required;
            // char.IsLetter accepts any Unicode letter, not only A–Z. For example, "ÅB" passes
            // with a length of 2.
            if (s.Length != length || !s.All(char.IsLetter))
                return string.Format(Resource.MustBeLetters, length);
            
            return null;
        };
    
    public static Func<string, string> IsoNumericCode() =>
        s =>
        {
            if (string.IsNullOrWhiteSpace(s)) return Resource.Required;
            if (s.Length != 3 || !s.All(char.IsDigit))
                return Resource.MustBe3Digits;
            
            return null;
        };
    
    public static Func<int, string> PhonePrefixSortOrder() =>
        i =>
        {
            // An int's string form is never blank, so this branch cannot trigger. Negative values
            // fail later because of the minus sign.
            if (string.IsNullOrWhiteSpace(i.ToString())) return Resource.Required;

            var length = i.ToString().Length;
            // Accepts 0 to 999. For example, 1000 has 4 digits and fails, and -5 contains '-' and
            // fails.
            if (length is > 0 and <= 3)
            {
                if (i.ToString().All(char.IsDigit))
                    return null;
            }

            return Resource.MustBeNumberRange;
        };

    public static Func<string, string> OptionalNumber() =>
        s =>
        {
            if (string.IsNullOrWhiteSpace(s)) return null;

            // char.IsDigit also accepts non-ASCII Unicode digits such as Arabic-Indic numerals.
            if (!s.All(char.IsDigit)) return Resource.MustBeAValidNumber;
            return null;
        };

    public static Func<string, string> NonNegativeNumberWithMaxLength(int maxDigits) =>
        s =>
        {
            if (string.IsNullOrWhiteSpace(s)) return Resource.Required;

            if (s.Length > maxDigits || !s.All(char.IsDigit)) return string.Format(Resource.MustBeOrLessDigits, maxDigits);
            return null;
        };

    public static Func<string, string> NonNegativeNumberWithMaxValue(ulong maxValue = int.MaxValue) =>
        s =>
        {
            if (string.IsNullOrWhiteSpace(s)) return Resource.Required;

            // Validates all are digits
            if (!s.All(char.IsDigit)) return Resource.MustBeAValidNumber;

            // The all-digits check runs first because ulong.TryParse would accept surrounding
            // whitespace. Overflow beyond ulong makes TryParse fail, which yields the max-value
            // message.
            if (ulong.TryParse(s, out var value) && value <= maxValue) return null;
        
            return string.Format(Resource.MaxValueValidation, maxValue);
        };
    
    public static Func<string, string> OptionalPhoneNumberValidator() =>
        s => string.IsNullOrWhiteSpace(s) ? null : PhoneNumberValidator().Invoke(s);

    /// <summary>
    /// Validates a phone number. Allows digits and whitespace only.
    /// Length check is 6 - 16.
    /// </summary>
    public static Func<string, string> PhoneNumberValidator() =>
        s => PhoneNumberWithMinMaxLengthValidator(6, 16).Invoke(s);

    public static Func<string, string> EmergencyPhoneNumberValidator() =>
        s => PhoneNumberWithMinMaxLengthValidator(3, 16).Invoke(s);
    
    /// <summary>
    /// Validates a phone number. Allows digits and whitespace only.
    /// Also enforces a charachter limit range.
    /// </summary>
    private static Func<string, string> PhoneNumberWithMinMaxLengthValidator(int minLength, int maxLength) =>
        s =>
        {
            if (string.IsNullOrWhiteSpace(s)) return Resource.Required;
            // Spaces count toward the length. For example, "12 34 56" is 8 characters and passes
            // the 6–16 range.
            if (!s.All(c => char.IsDigit(c) || char.IsWhiteSpace(c))) return Resource.InvalidPhoneNumberPrompt;

            if (s.Length < minLength || s.Length > maxLength)
            {
                return string.Format(Resource.ValidationMinMaxCharLength, minLength, maxLength);
            }

            return null;
        };

    /// <summary>
    /// Validates the name with maximum 50 characters for first name.
    /// Last and First name must be 50 characters or less.
    /// </summary>
    public static Func<string, string> FirstNameWithMaxLength() =>
        s =>
        {
            if (string.IsNullOrWhiteSpace(s)) return Resource.Required;
            const int maxLength = 50;
            if (s.Length > maxLength) return string.Format(Resource.ValidationFirstNameLengthExceeded, maxLength);
            
            // The pattern has no space, so first names with spaces fail. At least one letter is
            // required, so all-digit or all-symbol names fail. Inside the brackets, "_-—" is a
            // character range, which widens the accepted set beyond the listed symbols.
            _firstNameRegex ??= new Regex("^([a-zA-Z0-9ĀāĒēĪīŌōŪū.&'’‘_-—-–()]*[a-zA-ZĀāĒēĪīŌōŪū][a-zA-Z0-9ĀāĒēĪīŌōŪū.&'’‘_-—-–()]*)$");
            return _firstNameRegex.Match(s).Success
                ? null
                : string.Format(Resource.ValidationNotAcceptChar);
        };

    /// <summary>
    /// Validates the last name with maximum 50 characters for last name.
    /// Last and First name must be 50 characters or less.
    /// </summary>
    public static Func<string, string> LastNameWithMaxLength() =>
        s =>
        {
            if (string.IsNullOrWhiteSpace(s)) return Resource.Required;
            const int maxLength = 50;
            if (s.Length > maxLength) return string.Format(Resource.ValidationLastNameLengthExceeded, maxLength);
            
            // Same pattern as first names plus a space, so multi-word surnames are allowed.
            _lastNameRegex ??= new Regex("^([a-zA-Z0-9ĀāĒēĪīŌōŪū.&'’‘_-—-–() ]*[a-zA-ZĀāĒēĪīŌōŪū][a-zA-Z0-9ĀāĒēĪīŌōŪū.&'’‘_-—-–() ]*)$");
            return _lastNameRegex.Match(s).Success
                ? null
                : string.Format(Resource.ValidationNotAcceptChar);
        };

    /// <summary>
    /// Validates a full name, with restrictions for first name and last name.
    /// </summary>
    public static Func<string, string> FullNameWithMaxLength() =>
        s =>
        {
            if (string.IsNullOrWhiteSpace(s)) return Resource.Required;
            
            try
            {
                // ArgumentException from the split is turned into a single message. Other
                // exceptions propagate.
                NameUtils.GetFirstAndLastFromFullName(s, out var firstName, out var lastName);

                // Only the first failing part is reported. The last name is checked only when the
                // first name passes.
                return FirstNameWithMaxLength().Invoke(firstName)
                       ?? LastNameWithMaxLength().Invoke(lastName);
            }
            catch (ArgumentException)
            {
                return Resource.FullNameValidationWarning;
            }
        };

    public static Func<double?, string> OptionalLatitude() =>
        latitude =>
        {
            if (latitude == null) return null;

            // Bounds are inclusive, so exactly ±90 is valid. NaN fails both comparisons and
            // therefore passes.
            if (latitude > 90 || latitude < -90)
            {
                return Resource.LatitudeMustBeBetween90s;
            }

            return null;
        };

    public static Func<double?, string> OptionalLongitude() =>
        longitude =>
        {
            if (longitude == null) return null;

            // Same rule as latitude: ±180 is inclusive and NaN passes.
            if (longitude > 180 || longitude < -180)
            {
                return Resource.LongitudeMustBeBetween180s;
            }

            return null;
        };
    
    /// <summary>
    /// The comparison is ordinal and case-sensitive. A null input equals a null expected value.
    /// </summary>
    public static Func<string, string> MustEqual(string expected, string errorMessage) =>
        s => s == expected ? null : errorMessage;
    
    private static Func<string, int, string> ValidateNameAndLength() =>
        (s, maxLength) =>
        {
            // A new Regex is built on every call, unlike the cached first and last name patterns.
            var regex = new Regex("^([a-zA-Z0-9ĀāĒēĪīŌōŪū.&'’‘_-—-–() ]*[a-zA-ZĀāĒēĪīŌōŪū][a-zA-Z0-9ĀāĒēĪīŌōŪū.&'’‘_-—-–() ]*)$");
            if (!regex.Match(s).Success) return string.Format(Resource.ValidationNotAcceptChar);

            // The character pattern is checked before length, so an over-long name with a bad
            // character reports the character error.
            return s.Length <= maxLength
                ? null
                : string.Format(Resource.ValidationMaxCharLengthExceeded, maxLength);
        };

}
