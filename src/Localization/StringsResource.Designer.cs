namespace Radar.Localization {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class StringsResource : global::System.ComponentModel.INotifyPropertyChanged, global::System.ComponentModel.INotifyPropertyChanging
    {
        public void ApplyLanguage()
        {
            foreach (System.Reflection.PropertyInfo field in typeof(StringsResource).GetProperties())
            {
                this.NotifyPropertyChanged(field.Name);
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        private void NotifyPropertyChanging(string propertyName)
        {
            var handler = PropertyChanging;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }




        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StringsResource() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Radar.Localization.StringsResource", typeof(StringsResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string AboutDevelopedBy {
            get {
                return ResourceManager.GetString("AboutDevelopedBy", resourceCulture);
            }
        }
        
        public static string AboutDevelopers {
            get {
                return ResourceManager.GetString("AboutDevelopers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на О программе.
        /// </summary>
        public static string AboutTitle {
            get {
                return ResourceManager.GetString("AboutTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Krugozor.
        /// </summary>
        public static string AppName {
            get {
                return ResourceManager.GetString("AppName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Велосипед.
        /// </summary>
        public static string BicycleTargetItem {
            get {
                return ResourceManager.GetString("BicycleTargetItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Точка, где вы оставили велосипед.
        /// </summary>
        public static string BicycleTargetItemDescription {
            get {
                return ResourceManager.GetString("BicycleTargetItemDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Купите ключ &quot;Полная версия&quot; из приложения.
        /// </summary>
        public static string BuyNow {
            get {
                return ResourceManager.GetString("BuyNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кемпинг.
        /// </summary>
        public static string CampTargetItem {
            get {
                return ResourceManager.GetString("CampTargetItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Точка, где установлен ваш лагерь.
        /// </summary>
        public static string CampTargetItemDescription {
            get {
                return ResourceManager.GetString("CampTargetItemDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Машина.
        /// </summary>
        public static string CarTargetItem {
            get {
                return ResourceManager.GetString("CarTargetItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Точка, где вы припарковали машину.
        /// </summary>
        public static string CarTargetItemDescription {
            get {
                return ResourceManager.GetString("CarTargetItemDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вы точно уверены, что хотите очистить трек?.
        /// </summary>
        public static string ClearPathText {
            get {
                return ResourceManager.GetString("ClearPathText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Точка.
        /// </summary>
        public static string CustomPointTargetItem {
            get {
                return ResourceManager.GetString("CustomPointTargetItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Описание другой интересной точки.
        /// </summary>
        public static string CustomPointTargetItemDescription {
            get {
                return ResourceManager.GetString("CustomPointTargetItemDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обнаружить компас.
        /// </summary>
        public static string DetectCompass {
            get {
                return ResourceManager.GetString("DetectCompass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обнаружить направление.
        /// </summary>
        public static string DetectDirection {
            get {
                return ResourceManager.GetString("DetectDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на GPS.
        /// </summary>
        public static string DetectGPS {
            get {
                return ResourceManager.GetString("DetectGPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на км.
        /// </summary>
        public static string DistanceKilometer {
            get {
                return ResourceManager.GetString("DistanceKilometer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на м.
        /// </summary>
        public static string DistanceMeter {
            get {
                return ResourceManager.GetString("DistanceMeter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на миль.
        /// </summary>
        public static string DistanceMile {
            get {
                return ResourceManager.GetString("DistanceMile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ярд..
        /// </summary>
        public static string DistanceYard {
            get {
                return ResourceManager.GetString("DistanceYard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В.
        /// </summary>
        public static string East {
            get {
                return ResourceManager.GetString("East", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на - Шаг 1: Определение направления и используемого компаса
        ///- Шаг 2: Определение правильного расположения.
        /// </summary>
        public static string HelpFirstStep {
            get {
                return ResourceManager.GetString("HelpFirstStep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пример: Перед началом использования приложения Krugozor, необходимо выставить компас на телефоне.  Если выходит сообщение &quot;глобальная неполадка&quot; или &quot;местные помехи&quot;, то значит необходимо выставить ориентацию компаса и местоположение компаса по GPS..
        /// </summary>
        public static string HelpFooter {
            get {
                return ResourceManager.GetString("HelpFooter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Правильная установка компаса.
        /// </summary>
        public static string HelpHeader {
            get {
                return ResourceManager.GetString("HelpHeader", resourceCulture);
            }
        }
        
        public static string HelpPage_AlexandrElmera_Name {
            get {
                return ResourceManager.GetString("HelpPage_AlexandrElmera_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Главный разработчик проекта.
        /// </summary>
        public static string HelpPage_AlexandrElmera_Role {
            get {
                return ResourceManager.GetString("HelpPage_AlexandrElmera_Role", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Помощник Leopard Архитектор ПО.
        /// </summary>
        public static string HelpPage_AndreyLanronor_Name {
            get {
                return ResourceManager.GetString("HelpPage_AndreyLanronor_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Leopard Developer.
        /// </summary>
        public static string HelpPage_AndreyLanronor_Role {
            get {
                return ResourceManager.GetString("HelpPage_AndreyLanronor_Role", resourceCulture);
            }
        }
        
        public static string HelpPage_AndreyEvnolia_Name {
            get {
                return ResourceManager.GetString("HelpPage_AndreyEvnolia_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разработчик Leopard.
        /// </summary>
        public static string HelpPage_AndreyEvnolia_Role {
            get {
                return ResourceManager.GetString("HelpPage_AndreyEvnolia_Role", resourceCulture);
            }
        }
        
        public static string HelpPage_AngelaBrivotor_Name {
            get {
                return ResourceManager.GetString("HelpPage_AngelaBrivotor_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Помощник ​​разработки Leopard (Тестировщик).
        /// </summary>
        public static string HelpPage_AngelaBrivotor_Role {
            get {
                return ResourceManager.GetString("HelpPage_AngelaBrivotor_Role", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вам необходимо настроить свой камеру для того чтобы объекты  были правильно выставлены на экране. 
        ///На первом рисунке указаны цели Крутого. В первую очередь убедитесь, что линии выстроились горизонтально, второе, убедитесь, что линии и цели совпали полностью, как указанно на рисунке 2.
        ///Для того чтобы объекты правильно отображались с учетом их реального положения на карте, необходимо откалибровать компас. Калибровка компаса производится один раз при первом включении программы &quot;Крутого&quot;, после чего каждый раз включать её. Для калибровки компаса приложением Крутого, вам необходимо, держа телефон в руках, провести в воздухе обычную для вас &quot;восьмерку&quot; несколько раз.
        ///.
        /// </summary>
        public static string HelpPage_AugmentedRealityDescription {
            get {
                return ResourceManager.GetString("HelpPage_AugmentedRealityDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обратная связь.
        /// </summary>
        public static string HelpPage_Feedback {
            get {
                return ResourceManager.GetString("HelpPage_Feedback", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Несколько вопросов..
        /// </summary>
        public static string HelpPage_FeedbackQuestions {
            get {
                return ResourceManager.GetString("HelpPage_FeedbackQuestions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пожалуйста.
        /// </summary>
        public static string HelpPage_Please {
            get {
                return ResourceManager.GetString("HelpPage_Please", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оценить.
        /// </summary>
        public static string HelpPage_Reviews {
            get {
                return ResourceManager.GetString("HelpPage_Reviews", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Получить обзоры продуктов..
        /// </summary>
        public static string HelpPage_ReviewsQuestions {
            get {
                return ResourceManager.GetString("HelpPage_ReviewsQuestions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кто они.
        /// </summary>
        public static string HelpPage_WhoAreThey {
            get {
                return ResourceManager.GetString("HelpPage_WhoAreThey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Когда шаг 1 завершен, вы можете приступить к калибровке компаса.
        ///Что бы откалибровать компас, двигайте телефон взад-назад и из стороны в сторону, описывая телефоном в воздухе восьмёрку. 
        ///Сделайте это движение в удобном для вас режиме и в должном количестве движений, чтобы полностью откалибровать компас. Это нужно сделать только один раз, после чего приложение будет само будет автоматически использовать настройки компаса. Компас, теперь вы можете исследовать окрестности или нарисовать путь.
        /// </summary>
        public static string HelpSecondStep {
            get {
                return ResourceManager.GetString("HelpSecondStep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При правильной установке компаса, индикаторы направления и информация о расстоянии будут совпадать между ними (см. под):
        ///- Шаг 3: Использование Radar.
        /// </summary>
        public static string HelpThirdStep {
            get {
                return ResourceManager.GetString("HelpThirdStep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Последнее обновление.
        /// </summary>
        public static string HelpTitle {
            get {
                return ResourceManager.GetString("HelpTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отель.
        /// </summary>
        public static string HotelTargetItem {
            get {
                return ResourceManager.GetString("HotelTargetItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Точка, где расположен отель.
        /// </summary>
        public static string HotelTargetItemDescription {
            get {
                return ResourceManager.GetString("HotelTargetItemDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Язык интерфейса программы.
        /// </summary>
        public static string LanguageSelect {
            get {
                return ResourceManager.GetString("LanguageSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Широта.
        /// </summary>
        public static string Latitude {
            get {
                return ResourceManager.GetString("Latitude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Авто-выбор языка.
        /// </summary>
        public static string LenguageAuto {
            get {
                return ResourceManager.GetString("LenguageAuto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Долгота.
        /// </summary>
        public static string Longitude {
            get {
                return ResourceManager.GetString("Longitude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки.
        /// </summary>
        public static string MainMenuSettings {
            get {
                return ResourceManager.GetString("MainMenuSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отменить.
        /// </summary>
        public static string MenuCancel {
            get {
                return ResourceManager.GetString("MenuCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оба.
        /// </summary>
        public static string MenuDeletePhoto {
            get {
                return ResourceManager.GetString("MenuDeletePhoto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Текущее.
        /// </summary>
        public static string MenuDeletePhoto1 {
            get {
                return ResourceManager.GetString("MenuDeletePhoto1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Новое.
        /// </summary>
        public static string MenuMakeNewPhoto {
            get {
                return ResourceManager.GetString("MenuMakeNewPhoto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Новая цель.
        /// </summary>
        public static string MenuMakeNewPhoto1 {
            get {
                return ResourceManager.GetString("MenuMakeNewPhoto1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Да.
        /// </summary>
        public static string MenuOk {
            get {
                return ResourceManager.GetString("MenuOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сигнала о ваших координатах GPS в настоящее время не поступает. Вы находитесь на открытой местности?.
        /// </summary>
        public static string Message_GPSIsNotInitialized {
            get {
                return ResourceManager.GetString("Message_GPSIsNotInitialized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на GPS на вашем телефоне выключен. Включить его?.
        /// </summary>
        public static string Message_GPSOnYourPhoneIsTurnedOff {
            get {
                return ResourceManager.GetString("Message_GPSOnYourPhoneIsTurnedOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Низкий уровень точности. Возможно, Вы находитесь в здании?.
        /// </summary>
        public static string Message_LowAccuracy {
            get {
                return ResourceManager.GetString("Message_LowAccuracy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на GPS выключен.
        /// </summary>
        public static string MessageHeader_GPSIsDisabled {
            get {
                return ResourceManager.GetString("MessageHeader_GPSIsDisabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на GPS .
        /// </summary>
        public static string MessageHeader_GPSIsInitialized {
            get {
                return ResourceManager.GetString("MessageHeader_GPSIsInitialized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на GPS в настоящее время не в доступе.
        /// </summary>
        public static string MessageHeader_GPSReady {
            get {
                return ResourceManager.GetString("MessageHeader_GPSReady", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Низкая точность.
        /// </summary>
        public static string MessageHeader_LowAccuracy {
            get {
                return ResourceManager.GetString("MessageHeader_LowAccuracy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Приложению требуется перезапустить. Хотите сделать это сейчас?.
        /// </summary>
        public static string MessageRestartRequired {
            get {
                return ResourceManager.GetString("MessageRestartRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на С.
        /// </summary>
        public static string North {
            get {
                return ResourceManager.GetString("North", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Предыдущая ошибка.
        /// </summary>
        public static string PreviousExceptionMessage {
            get {
                return ResourceManager.GetString("PreviousExceptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Крутого не будет.
        /// </summary>
        public static string PreviousExceptionTitle {
            get {
                return ResourceManager.GetString("PreviousExceptionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Политика конфиденциальности.
        /// </summary>
        public static string PrivacyPolicyHeader {
            get {
                return ResourceManager.GetString("PrivacyPolicyHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перед тем как перейти к следующему шагу, вам необходимо откалибровать компас.  Для того что бы это сделать, поместите телефон в обычном положении и сделайте   движение руки телефоном, как будто нужно описать в воздухе букву  &quot;P&quot;. 
        ///Данную процедуру необходимо сделать только один раз.  После калибровки компаса или/и GPS, вам нужно расположиться по центру кольца. На данном этапе нужно сосредоточиться на направлении стрелки: должна быть зеленая стрелка по центру и красные стрелки по обе стороны.  Красные стрелки должны двигаться относительно телефона, если крутить телефон вправо влево. 
        ///Если вам сообщают о неисправности или о местных/локальных помехах, вам необходимо откалибровать компас  или/и GPS.
        /// 
        ///Не используйте приложение вблизи любых проводов, с сильным магнитным полем. Магнит телефона очень чувствителен к помехам, в результате чего указания будет неправильным.
        /// </summary>
        public static string PrivacyPolicyText {
            get {
                return ResourceManager.GetString("PrivacyPolicyText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вы точно уверены, что хотите очистить трек?.
        /// </summary>
        public static string ResetTargetMessage {
            get {
                return ResourceManager.GetString("ResetTargetMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дополнительная реальность.
        /// </summary>
        public static string SettingAugmentedReality {
            get {
                return ResourceManager.GetString("SettingAugmentedReality", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Услуги геолокации.
        /// </summary>
        public static string SettingLocationServices {
            get {
                return ResourceManager.GetString("SettingLocationServices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Звуки (ВКЛ/ВЫКЛ).
        /// </summary>
        public static string SettingsSound {
            get {
                return ResourceManager.GetString("SettingsSound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки.
        /// </summary>
        public static string SettingsTitle {
            get {
                return ResourceManager.GetString("SettingsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Трек.
        /// </summary>
        public static string SettingTrack {
            get {
                return ResourceManager.GetString("SettingTrack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Работа под экраном блокировки.
        /// </summary>
        public static string SettingWorkUnderLockScreen {
            get {
                return ResourceManager.GetString("SettingWorkUnderLockScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ю.
        /// </summary>
        public static string South {
            get {
                return ResourceManager.GetString("South", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить.
        /// </summary>
        public static string TabNewTargetName {
            get {
                return ResourceManager.GetString("TabNewTargetName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Крутого.
        /// </summary>
        public static string TabRadarName {
            get {
                return ResourceManager.GetString("TabRadarName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Спасибо за то, что используете Крутого! Возможности вашего приложение будут ограничены до 18.02.2012.
        ///Ключ &quot;Полная версия&quot; разблокирует эти функции:
        ///- Снятия ограничений на возможности использования и возможности рассылки.
        ///- Поддержка звука и функциональность телефона.
        ///- Прочие улучшения.
        ///Вы получите полную версию &quot;Крутого&quot; с функционалом более приложения Runkeeper.
        ///.
        /// </summary>
        public static string TrialMessage {
            get {
                return ResourceManager.GetString("TrialMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Демо версия.
        /// </summary>
        public static string TrialMessageHeader {
            get {
                return ResourceManager.GetString("TrialMessageHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Метры.
        /// </summary>
        public static string UnitsMeters {
            get {
                return ResourceManager.GetString("UnitsMeters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Единицы измерения.
        /// </summary>
        public static string UnitsOfMeasurement {
            get {
                return ResourceManager.GetString("UnitsOfMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ярды.
        /// </summary>
        public static string UnitsYards {
            get {
                return ResourceManager.GetString("UnitsYards", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на З.
        /// </summary>
        public static string West {
            get {
                return ResourceManager.GetString("West", resourceCulture);
            }
        }
    }
}
