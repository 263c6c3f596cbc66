using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Input;
using DRAVEVIO.SmartSensor.Logic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Navigation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DRAVEVIO.SmartSensor.UI.Phone
{
    /// <summary>
    /// The console front end: what the Android activity and the page renderers do on the phone. It shows the current page
    /// (its view model's values and commands); a line answers the open popup, sets a value (Name=Value), runs a command
    /// (Name [argument]), shows a value inside the page (List[item].Name), goes `back` or `quit`s; an empty line shows the page again.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var app = new App(null, false);
            app.SendStart();
            var navigation = DependencyManager.Resolve<NavigationManager>();
            var popups = DependencyManager.Resolve<PopupManager>();

            string line = string.Empty;
            while (!navigation.IsExitRequested && line != null && line.Trim() != "quit")
            {
                if (line.Trim() == "back" && !popups.OpenPopups.Any())
                    navigation.RequestBack();
                else if (line.Trim().Length > 0 && !popups.Answer(line))
                    Apply(navigation.IsNavigationMenuShown ? navigation.NavigationMenu : navigation.CurrentViewModel, line.Trim());

                Thread.Sleep(500);
                if (!popups.OpenPopups.Any())
                    Show(navigation);
                line = Console.ReadLine();
            }

            app.SendSleep();
            AppLogic.Current.OnSaveData();
            app.OnDestroy();
        }

        private static void Show(NavigationManager navigation)
        {
            var viewModel = navigation.IsNavigationMenuShown ? navigation.NavigationMenu : navigation.CurrentViewModel;
            if (viewModel == null)
                return;

            Console.WriteLine($"--- {(navigation.IsNavigationMenuShown ? "Menu" : navigation.CurrentPage?.Name)} ---");
            foreach (var property in viewModel.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                         .Where(p => p.GetIndexParameters().Length == 0 && p.Name != nameof(IPageViewModel.Commands) && p.DeclaringType.Assembly == typeof(AppLogic).Assembly))
            {
                var value = property.GetValue(viewModel);
                if (value is IEnumerable items && !(value is string))
                {
                    Console.WriteLine($"{property.Name}:");
                    foreach (var item in items.Cast<object>().ToList())
                    {
                        Console.WriteLine($"  - {Text(item)}");
                        foreach (var subItem in SubItems(item).Skip(1))
                            Console.WriteLine($"      - {Text(subItem)}");
                    }
                }
                else
                    Console.WriteLine($"{property.Name} = {Text(value)}");
            }

            Console.WriteLine($"Commands: {string.Join(", ", viewModel.Commands.Keys)}");
        }

        internal static void Apply(IPageViewModel viewModel, string line)
        {
            if (viewModel == null)
                return;

            var assignment = line.Split('=', 2);
            var path = Regex.Split(assignment[0].Trim(), @"\.(?![^\[]*\])");
            var owner = path.SkipLast(1).Aggregate((object)viewModel, Member);
            var property = assignment.Length == 2 ? owner?.GetType().GetProperty(path.Last()) : null;
            var words = line.Split(' ', 2);
            try
            {
                if (property != null && property.CanWrite)
                    property.SetValue(owner, Item(viewModel, assignment[1].Trim(), property.PropertyType) ?? Value(assignment[1].Trim(), property.PropertyType));
                else if (viewModel.Commands.TryGetValue(words[0], out var command))
                    Run(viewModel, command, words.Length > 1 ? words[1] : null);
                else if (assignment.Length == 1 && Member(owner, path.Last()) is { } value) // a value inside the page, as the page shows it
                    Console.WriteLine($"{line} = {JsonConvert.SerializeObject(value, new PictureText())}");
                else
                    Console.WriteLine($"Not a value or command here: {line}");
            }
            catch (Exception e) when (e is JsonException || e is FormatException || e is ArgumentException)
            {
                Console.WriteLine(e.Message);
            }
        }

        private static void Run(IPageViewModel viewModel, ICommand command, string argument)
        {
            var type = command.GetType();
            var parameterType = type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
            var parameter = argument == null ? null : Item(viewModel, argument, parameterType) ?? Value(argument, parameterType);
            if (command.CanExecute(parameter))
                command.Execute(parameter);
        }

        /// <summary>The item of one of the page's lists that shows as the argument: the one the user picks (not a list's header nor a disabled item, which the phone does not let the user pick).</summary>
        private static object Item(IPageViewModel viewModel, string text, Type type) =>
            viewModel.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0 && typeof(IEnumerable).IsAssignableFrom(p.PropertyType) && p.PropertyType != typeof(string))
                .SelectMany(p => (p.GetValue(viewModel) as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>()).SelectMany(SubItems)
                .FirstOrDefault(item => type.IsInstanceOfType(item) && Text(item) == text && !(item is IMenuItemModel menuItem && (menuItem.Type == MenuItemType.Header || !menuItem.IsEnabled)));

        /// <summary>An item and the items of its group (a dashboard menu group's items, which the phone shows under it).</summary>
        private static IEnumerable<object> SubItems(object item) =>
            new[] { item }.Concat((item?.GetType().GetProperty("SubItems")?.GetValue(item) as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>());

        /// <summary>What a step of a Name=Value path names: a value of the page (or of the value before), or List[text], the item that shows as the text.</summary>
        private static object Member(object owner, string name)
        {
            var parts = name.TrimEnd(']').Split('[', 2);
            var value = owner?.GetType().GetProperty(parts[0])?.GetValue(owner);
            return parts.Length == 2 ? (value as IEnumerable)?.Cast<object>().FirstOrDefault(item => Text(item) == parts[1]) : value;
        }

        private static object Value(string text, Type type) =>
            (text.StartsWith("{") || text.StartsWith("[") || text.StartsWith("\"") ? JToken.Parse(text) : new JValue(text)).ToObject(type);

        private static string Text(object value)
        {
            if (value == null)
                return "-";

            var type = value.GetType();
            if (type.IsPrimitive || value is string || value is Enum || type.GetMethod(nameof(ToString), Type.EmptyTypes)?.DeclaringType != typeof(object))
                return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);

            var name = type.GetProperties().FirstOrDefault(p => p.Name.EndsWith("Name") && p.PropertyType == typeof(string));
            return name != null ? $"{name.GetValue(value)}" : JsonConvert.SerializeObject(value, new PictureText());
        }

        /// <summary>A picture's content shows as its size and a delegate (the stream of its image source) as its type, not as the code and objects behind it.</summary>
        private class PictureText : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Delegate).IsAssignableFrom(objectType) || objectType == typeof(byte[]);

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
                writer.WriteValue(value is byte[] bytes ? $"{bytes.Length} bytes" : value.GetType().Name);

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) => throw new NotSupportedException();
        }
    }
}
