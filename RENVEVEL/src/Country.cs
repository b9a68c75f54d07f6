/*
 * Supplies interface text and date strings for six languages from one shared static state. Init
 * reads the language and date settings from the COMMON configuration section and fills a table of
 * phrases keyed by the Japanese text, one column per language. GetWord picks the column for Lang
 * and calls Init itself while the table is empty. Date methods take a pattern from YmdFormat (a
 * fixed one per language, or the user's YmdFormatStr) and format it under the current culture or
 * the WeekdayCulture culture, adding a weekday outside User format. The string and integer
 * overloads of GetCountryYmdString and GetCountryDayOfWeekString split and check their input, then
 * hand it to the DateTime overloads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Utilities;

namespace RENVEVEL
{
    /// <summary>
    /// Static localization state shared by the whole program. Init must run before these properties
    /// hold the configured values; GetWord calls Init on its own when the dictionary is still
    /// empty.
    /// </summary>
    public static class Country
    {
        /// <summary>
        /// Chooses how dates are built. Country uses a fixed pattern per language. User uses
        /// YmdFormatStr, formatted with the WeekdayCulture culture, and leaves the weekday to that
        /// pattern.
        /// </summary>
        public enum DateFormat
        {
            /// <summary>
            /// Value 0, which is also the default Init passes when it reads YmdFormat, so a
            /// configuration without that key selects this format. Dates then use the fixed pattern
            /// from GetCountryYmdFormatPattern for Lang, applied with the thread's current culture.
            /// GetFullCountryYmdString and GetCountryFullYmdString add the weekday after it.
            /// </summary>
            Country,
            /// <summary>
            /// Value 1. The pattern comes from YmdFormatStr, and both the date and the weekday
            /// names use WeekdayCulture. The two Full methods add no weekday in this format, so a
            /// weekday appears only if the user pattern contains a day-name specifier such as
            /// "ddd".
            /// </summary>
            User
        }

        /// <summary>
        /// The numeric order of these members is also the column index into every row of the word
        /// table: Jp=0, Eng=1, Italian=2, Kor=3, Portuguese=4, Spanish=5. GetWord reads
        /// row[(int)Lang], so reordering or inserting members changes which translation is
        /// returned. None (6) has no column and is mapped to Jp before indexing.
        /// </summary>
        public enum Language
        {
            /// <summary>
            /// Column 0 holds the same text as the dictionary key. For this value GetWord returns
            /// the key without reading the table. The culture switches map it to ja-JP, and its
            /// Country pattern is yyyy/MM/dd.
            /// </summary>
            Jp,
            /// <summary>
            /// Maps to the en-US culture and to the month-first pattern MM-dd-yyyy. The '-'
            /// characters in that pattern are literal, so no culture replaces them.
            /// </summary>
            Eng,
            /// <summary>
            /// Maps to the neutral culture "it" and to the day-first pattern dd/MM/yyyy. Each '/'
            /// in that pattern becomes the date separator of whichever culture formats it.
            /// </summary>
            Italian,
            /// <summary>
            /// Maps to ko-KR. Its Country pattern yyyy/MM/dd is the same as the Japanese one, so in
            /// Country format a Korean and a Japanese date print identically and only the appended
            /// weekday name differs.
            /// </summary>
            Kor,
            /// <summary>
            /// Maps to the neutral culture "pt" and to dd.MM.yyyy. Each '.' is copied into the
            /// output as a literal character.
            /// </summary>
            Portuguese,
            /// <summary>
            /// Maps to es-ES and shares the literal-dot pattern dd.MM.yyyy with Portuguese.
            /// </summary>
            Spanish,
            /// <summary>
            /// Stands both for a language not yet loaded and for no weekday culture chosen. It has
            /// no table column and no culture of its own. The culture switches fall through to
            /// ja-JP, GetCountryYmdFormatPattern returns YmdFormatStr for it, and GetWord and
            /// GetYmdFormatPattern replace it with Jp before use.
            /// </summary>
            None
        }

        /// <summary>
        /// None means "not yet loaded". Init reads the configuration only while Lang is still None,
        /// so a value assigned before Init is kept.
        /// </summary>
        public static Language Lang { get; set; } = Language.None;
        /// <summary>
        /// Used only when YmdFormat is User. None then falls back to Lang for weekday names, and to
        /// ja-JP in GetCountryDayString.
        /// </summary>
        public static Language WeekdayCulture { get; set; } = Language.None;
        /// <summary>
        /// Holds Country until Init runs, and every Init replaces it with the configured integer.
        /// No value is rejected. For anything other than Country and User, GetYmdFormatPattern
        /// yields an empty pattern, GetCountryYmdString takes its non-User branch, and the two Full
        /// methods still append the weekday.
        /// </summary>
        public static DateFormat YmdFormat { get; set; } = DateFormat.Country;
        /// <summary>
        /// Only read when YmdFormat is User, or when a pattern is asked for with Language.None.
        /// Init overwrites it with the configured value, defaulting to "yyyy/MM/dd".
        /// </summary>
        public static string YmdFormatStr { get; set; } = "";

        /// <summary>
        /// Keyed by the Japanese text, which is also column 0 of each row. The value is the whole
        /// row, so the row holds the Japanese text too.
        /// </summary>
        private static Dictionary<string, string[]> WordDic { get; set; } = new Dictionary<string, string[]>();

        /// <summary>
        /// Loads language and date settings, then rebuilds the word table. It can run more than
        /// once, because SetInitWord clears the table first. YmdFormat and YmdFormatStr are always
        /// reread, but Lang is reread only while it is None.
        /// </summary>
        public static void Init()
        {
            // The test is on None, so a later Init run after the configuration has changed keeps
            // the current language. Init reads CountryLanguage again only if Lang is set back to
            // None first.
            if (Lang == Language.None)
            {
                // The current Lang (None = 6) is passed as the default, so a missing key leaves
                // Lang at None. GetWord then treats None as Japanese.
                Lang = (Language)CmnProc.IniFile.ReadIntValue("COMMON", "CountryLanguage", (int)Lang, false);
                // Only negative stored values are turned into Jp here. Any non-negative number is
                // cast to Language as it stands.
                Lang = (int)Lang < 0 ? Language.Jp : Lang;
            }

            // The integer is cast straight to DateFormat: 0 is Country, 1 is User.
            // GetYmdFormatPattern returns an empty pattern for any other number.
            YmdFormat = (DateFormat)CmnProc.IniFile.ReadIntValue("COMMON", "YmdFormat", 0, false);
            // Unlike Lang, this is overwritten on every Init, so a pattern assigned in code before
            // Init is replaced by the configured text. The text is not checked here. A malformed
            // custom pattern only causes trouble later, when a date is formatted with it.
            YmdFormatStr = CmnProc.IniFile.ReadValue("COMMON", "YmdFormatStr", "yyyy/MM/dd");

            // The table is filled last. When Init was entered from GetWord, the table is ready
            // before GetWord goes on, and later GetWord calls see a non-zero Count and skip Init.
            // The date settings are already in place by then, although no word in the table
            // depends on them.
            SetInitWord();
        }

        /// <summary>
        /// Fills WordDic from a table of rows. Each row has six entries in the column order of the
        /// Language enum, with Japanese first.
        /// </summary>
        private static void SetInitWord()
        {
            // Clearing first lets Init run again without Add throwing on keys that are already
            // present.
            WordDic.Clear();

            // 日本語, 英語, イタリア語, 韓国語, ポルトガル語, スペイン語
            string[][] words =
            {
                new[] { "移動", "Move", "Mossa", "이동", "Mover", "Mover" },
                new[] { "中央に表示", "Display in the center", "Mostra al centro", "중앙에 표시", "Exibir no centro", "Pantalla en el centro" },
                new[] { "他アプリケーションの非アクティブ時のボリュームをミュートする", "Mute the volume of other applications when they are inactive", "Disattiva il volume di altre applicazioni quando sono inattive", "다른 애플리케이션의 비활성 볼륨을 음소거", "Silencie o volume de outras aplicações quando estiverem inativas.", "Silencia el volumen de otras aplicaciones cuando estén inactivas." },
                new[] { "複数起動許可", "Multiple launch permission", "Permesso di avvio multiplo", "다중 시작 권한", "permissão de inicialização múltipla", "Permiso de lanzamiento múltiple" },
                new[] { "メインモニタ外への移動許可", "Allow moving outside the main monitor", "Consentire lo spostamento all'esterno del monitor principale", "메인 모니터 외부로의 이동 허가", "Permitir a movimentação para fora do monitor principal", "Permitir moverse fuera del monitor principal" },
                new[] { "HDモード", "HD mode", "Modalità HD", "HD 모드", "Modo HD", "Modo HD" },
                new[] { "ニセ時刻表示", "FakeTimeDisplay", "VisualizzazioneDell'oraFalsa", "니세 시간 표시", "ExibiçãoDeTempoFalsa", "VisualizaciónDeHoraFalsa" },
                new[] { "アイテム数", "NumberOfItems", "NumeroDiArticoli", "아이템 수", "NúmeroDeArtigos", "NúmeroDeArtículos" },
                new[] { "なし", "none", "nessuno", "없음", "nenhum", "ninguno" },
                new[] { "メッセージを表示する", "Display a message", "Visualizza un messaggio", "메시지 표시", "Exibir uma mensagem", "Mostrar un mensaje" },
                new[] { "アラーム鳴動時間", "Alarm duration", "Durata dell'allarme", "알람 울림 시간", "Duração do alarme", "Duración de la alarma" },
                new[] { "Windowsの仕様変更によりシャットダウン要求時に\r\n問合わせを出さずに終了する場合があります。", "Due to changes in Windows specifications,\r\nthe system may shut down without displaying a prompt when a shutdown request is made.", "A causa di modifiche alle specifiche di Windows,\r\nil sistema potrebbe spegnersi senza visualizzare alcun messaggio quando viene effettuata una richiesta di spegnimento.", "Windows 사양 변경으로 종료 요청 시\r\n문의를 하지 않고 종료하는 경우가 있습니다.", "Devido a alterações nas especificações do Windows,\r\no sistema pode desligar-se sem apresentar um aviso quando é feita uma solicitação de encerramento.", "Debido a cambios en las especificaciones de Windows,\r\nel sistema puede apagarse sin mostrar un mensaje cuando se realiza una solicitud de apagado." },
                new[] { "動作", "operation", "operazione", "동작", "operação", "operación" },
                new[] { "アラームOFF", "AlarmOFF", "AllarmeDisattivato", "알람 OFF", "AlarmeDesligado", "AlarmaApagada" },
                new[] { "変更なし", "NoChanges", "NessunCambiamento", "변경 없음", "SemAlterações", "SinCambios" },
                new[] { "電源OFF", "PowerOFF", "Spegnimento", "전원 OFF", "Desligar", "Apagado" },
                new[] { "電源OFF(強制)", "PowerOFF(forced)", "SpegnimentoForzato", "전원 OFF(강제)", "DesligamentoForçado", "ApagadoForzado" },
                new[] { "休暇", "Vacation", "Vacanza", "휴가", "Férias", "Vacaciones" },
                new[] { "フォントの縦横比を維持", "Maintain font aspect ratio", "Mantieni le proporzioni del carattere", "글꼴 종횡비 유지", "Manter proporção da fonte", "Mantener la relación de aspecto de la fuente" },
                new[] { "フォントサイズの比率", "Font Size Ratio", "Rapporto dimensione carattere", "글꼴 크기 비율", "Proporção do tamanho da letra", "Relación del tamaño de fuente" },
                new[] { "横位置", "horizontal position", "posizione orizzontale", "수평 위치", "posição horizontal", "posición horizontal" },
                new[] { "左寄せ", "left", "Sinistra", "왼쪽", "esquerda", "izquierda" },
                new[] { "中央寄せ", "center", "centro", "중앙", "centro", "centro" },
                new[] { "右寄せ", "right", "Destra", "오른쪽", "direita", "derecha" },
                new[] { "日付", "date", "data", "날짜", "data", "fecha" },
                new[] { "デジタル表示風", "Digital display style", "Stile di visualizzazione digitale", "디지털 디스플레이 바람", "Estilo de exibição digital", "Estilo de pantalla digital" },
                new[] { "このアプリケーションは先行配布テスト版です", "This application is a pre-release test version.", "Questa applicazione è una versione di prova preliminare.", "이 응용 프로그램은 선행 배포 테스트 버전입니다.", "Esta aplicação é uma versão de teste de pré-lançamento.", "Esta aplicación es una versión de prueba preliminar." },
                new[] { "アラーム鳴動時にミュートを解除する", "Unmute when alarm goes off", "Riattiva l'audio quando suona la sveglia", "알람 울릴 때 음소거 해제", "Ativar som quando o alarme dispara", "Activar el sonido cuando suena la alarma" },
                new[] { "アラーム", "alarm", "allarme", "알람", "alarme", "alarma" },
                new[] { "アラーム鳴動時に音量を上げる", "Increase the volume when the alarm goes off", "Aumentare il volume quando suona la sveglia", "알람이 울릴 때 음량을 높입니다.", "Aumente o volume quando o alarme disparar", "Aumentar el volumen cuando suena la alarma" },
                new[] { "年月日のフォーマット", "Date format", "Formato data", "연월일 형식", "Formato de data", "Formato de fecha" },
                new[] { "曜日カルチャ", "Weekday Culture", "Cultura dei giorni feriali", "요일 문화", "Cultura do dia a dia", "Cultura de los días laborables" },
                new[] { "デフォルト", "Defaults", "Predefiniti", "기본", "Padrões", "Valores predeterminados" },
                new[] { "先頭へ", "Top", "Superiore", "맨 위로", "Principal", "Arriba" },
                new[] { "次へ", "to the next", "al prossimo", "다음", "para o próximo", "A la siguiente" },
                new[] { "前へ", "Previous", "Precedente", "이전", "Anterior", "Anterior" },
                new[] { "末尾へ", "To the end", "Alla fine", "끝에", "Até ao fim", "Hasta el final" },
                new[] { "クリックスルーモード", "Click-Through Mode", "Modalità click-through", "클릭 스루 모드", "Modo de clique", "Modo de clic" },
                new[] { "クリック無視モード", "Click-ignore mode", "Modalità clic-ignora", "클릭 무시 모드", "Modo de clique e ignorar", "Modo de ignorar clics" },
                new[] { "追加", "addition", "aggiunta", "추가", "adição", "suma" },
                new[] { "編集", "edit", "modificare", "편집", "editar", "editar" },
                new[] { "削除", "delete", "eliminare", "삭제", "excluir", "borrar" },
                new[] { "ダブルクリックして編集", "Double-click to edit", "Fare doppio clic per modificare", "더블 클릭하여 편집", "Clique duas vezes para editar", "Haga doble clic para editar" },
                new[] { "経過", "Progress", "Progressi", "경과", "Progresso", "Progreso" },
                new[] { "基準日", "Reference date", "Data di riferimento", "기준일", "Data de referência", "Fecha de referencia" },
                new[] { "仮想時間", "Virtual Time", "Tempo virtuale", "가상 시간", "Tempo Virtual", "Tiempo virtual" },
                new[] { "タスクトレイに常駐する", "Resides in the task tray", "Risiede nella barra delle applicazioni", "작업 트레이에 상주", "Reside no tabuleiro de tarefas", "Reside en la bandeja de tareas" },
                new[] { "ユーザー定義へ", "ToUserDefinition", "Alla definizione dell'utente", "사용자 정의로", "Para definição do utilizador", "A la definición del usuario" },
                new[] { "ユーザー定義", "UserSettings", "utente", "사용자 설정", "utilizador", "usuario" },
                new[] { "規定値から設定", "DefaultValue", "Valore predefinito", "규정치로부터 설정", "Valor padrão", "Valor predeterminado" },
                new[] { "メインウィンドウの背景色", "Main window background color", "Colore di sfondo della finestra principale", "메인 창 배경색", "Cor de fundo da janela principal", "Color de fondo de la ventana principal" },
                new[] { "基本", "Basic", "Di base", "기본", "Básico", "Básico" },
                new[] { "表示", "Display", "Display", "표시", "Mostrar", "Mostrar" },
                new[] { "フォント", "Font", "Font", "글꼴", "Fonte", "Fuente" },
                new[] { "その他", "Others", "Altri", "기타", "Outros", "Otros" },
                new[] { "設定", "Setting", "Collocamento", "설정", "Contexto", "Configuración" },
                new[] { "半透明モード", "Translucent mode", "Modalità traslucida", "반투명 모드", "Modo translúcido", "Modo translúcido" },
                new[] { "時刻表示を半透明化", "Make time display semi-transparent", "Rendi la visualizzazione dell'ora semi-trasparente", "시간 표시 반투명", "Torne a exibição do tempo semitransparente", "Hacer que la visualización de la hora sea semitransparente" },
                new[] { "ゲームモード", "Game mode", "Modalità di gioco", "게임 모드", "Modo de jogo", "Modo de juego" },
                new[] { "ポイント時に隠れます", "Hide when hovering", "Si nasconde quando si passa il mouse sopra", "포인트 시간에 숨어 있습니다", "Oculta quando pairado", "Se esconde cuando se cierne sobre él" },
                new[] { "ミュート", "Mute", "muto", "음소거", "mudo", "silenciar" },
                new[] { "ミュート中はアラーム音が鳴りません", "Alarm sound will not sound when muted", "L'allarme non suonerà quando è disattivato", "음소거 중에는 알람 소리가 나지 않습니다", "O alarme não soará quando estiver silenciado", "La alarma no sonará cuando esté silenciada" },
                new[] { "アラームの検索", "Search for alarm", "Ricerca allarmi", "알람 검색", "À procura de alarmes", "Buscando alarmas" },
                new[] { "ストップウォッチ", "Stopwatch", "Cronometro", "스톱워치", "Cronómetro", "Cronógrafo" },
                new[] { "ラップ", "Lap", "avvolgere", "랩", "enrolar", "envoltura" },
                new[] { "右クリックメニューからリストをコピーできます", "You can copy the list from the right-click menu.", "È possibile copiare l'elenco dal menu contestuale.", "오른쪽 클릭 메뉴에서 목록을 복사할 수 있습니다.", "Pode copiar a lista do menu do botão direito.", "Puedes copiar la lista desde el menú contextual." },
                new[] { "順番", "order", "ordine", "순서", "ordem", "orden" },
                new[] { "ラップタイム", "lap time", "tempo sul giro", "랩타임", "tempo de volta", "tiempo de vuelta" },
                new[] { "クイックタイマー", "Quick timer", "Timer rapido", "빠른 타이머", "Temporizador rápido", "Temporizador rápido" },
                new[] { "デフォルトポジション", "Default position", "Posizione predefinita", "기본 위치", "Posição padrão", "Posición predeterminada" },
                new[] { "読込", "Load", "Leggere", "읽기", "Ler", "Leer" },
                new[] { "設定1", "Setting1", "Impostazione1", "설정1", "Configuração1", "Configuración1" },
                new[] { "設定2", "Setting2", "Impostazione2", "설정2", "Configuração2", "Configuración2" },
                new[] { "保存", "Save", "Mantenere", "저장", "manter", "mantener" },
                new[] { "アラーム履歴 (Ctrl + H)", "Alarm history (Ctrl + H)", "Cronologia allarmi (Ctrl + H)", "알람 내역 (Ctrl + H)", "Histórico de alarmes (Ctrl + H)", "Historial de alarmas (Ctrl + H)" },
                new[] { "祝日一覧", "List of holidays", "Elenco delle festività", "공휴일 목록", "Lista de Feriados", "Lista de días festivos" },
                new[] { "和暦西暦一覧", "List of Japanese and Western calendars", "Elenco degli anni del calendario giapponese e occidentale", "일력 서기 일람", "Lista de anos do calendário japonês e ocidental", "Lista de años del calendario japonés y occidental" },
                new[] { "世界時刻一覧", "List of world times", "Elenco fuso orario mondiale", "세계 시간 목록", "Lista de Horários Mundiais", "Lista de horas del mundo" },
                new[] { "時分秒変換", "Hours minutes and seconds conversion", "Conversione di ore, minuti e secondi", "시분초 변환", "Conversão de hora, minuto e segundo", "Conversión de horas, minutos y segundos" },
                new[] { "今日について", "About today", "A proposito di oggi", "오늘에 대해", "Sobre hoje", "Sobre el día de hoy" },
                new[] { "今日は何の日", "What day is it today", "Che giorno è oggi?", "오늘은 무슨 날", "Que dia é hoje?", "¿Qué día es hoy?" },
                new[] { "バージョン情報", "Version information", "Di", "버전 정보", "Sobre", "Acerca de" },
                new[] { "最小化", "Minimize", "Minimizzare", "최소화", "Minimizar", "Minimizar" },
                new[] { "終了", "Exit", "FINE", "종료", "fim", "fin" },
                new[] { "コピー", "Copy", "copia", "복사", "cópia", "Copiar" },
                new[] { "貼り付け", "Paste", "Impasto", "붙여넣기", "Colar", "Pasta" },
                new[] { "リセット", "Reset", "Reset", "재설정", "Reiniciar", "Reiniciar" },
                new[] { "リセット(時間のみ)", "Reset (time only)", "Reset (solo tempo)", "리셋(시간만)", "Reiniciar (apenas hora)", "Restablecer (solo tiempo)" },
                new[] { "マーク", "Mark", "segno", "마크", "marca", "marca" },
                new[] { "今日だけ", "Today only", "Solo per oggi", "오늘만", "Só por hoje", "Solo por hoy" },
                new[] { "プロパティ", "Properties", "Proprietà", "속성", "Propriedades", "Propiedades" },
                new[] { "リアル時間", "Real time", "Tempo reale", "실제 시간", "Tempo real", "Tiempo real" },
                new[] { "アラームセット", "AlarmSet", "ImpostaSveglia", "알람 세트", "DefinirAlarme", "EstablecerAlarma" },
                new[] { "共 通 設 定", "CommonSettings", "ImpostazioniComuni", "공통 설정", "DefiniçõesComuns", "ConfiguraciónComún" },
                new[] { "起動時にバージョンチェックを行う", "Version check at startup", "Controllo della versione all'avvio", "시작시 버전 확인", "Verificação de versão no arranque", "Comprobación de la versión al iniciar" },
                new[] { "タイトルバーを表示しない", "Do not display title bar", "Non visualizzare la barra del titolo", "제목 표시줄 표시 안함", "Não apresentar barra de título", "No mostrar la barra de título" },
                new[] { "メインウィンドウの透明度", "Main window transparency", "Trasparenza della finestra principale", "메인 윈도우 투명도", "Transparência da janela principal", "Transparencia de la ventana principal" },
                new[] { "設定画面の初期フォーカス", "Initial focus on settings screen", "Messa a fuoco iniziale sulla schermata delle impostazioni", "설정 화면의 초기 포커스", "Foco inicial no ecrã de configurações", "Atención inicial en la pantalla de configuración" },
                new[] { "タブ", "Tab", "scheda", "탭", "aba", "pestaña" },
                new[] { "時刻の文字色", "TimeTextColor", "ColoreDelTestoOrario", "시간의 문자색", "CorDoTextoDoTempo", "ColorDelTextoDeLaHora" },
                new[] { "半透明時の時刻の透明度", "Time transparency when semi-transparent", "Trasparenza del tempo quando è semi-trasparente", "반투명시 시간의 투명도", "Transparência do tempo quando semitransparente", "La transparencia del tiempo cuando es semitransparente" },
                new[] { "VTSをマウスでポイントすると数秒間VTSが隠れます", "Hovering over the VTS will hide it for a few seconds", "Passando il mouse sopra il VTS questo verrà nascosto per alcuni secondi", "VTS를 마우스로 가리키면 몇 초 동안 VTS가 숨겨집니다.", "Passar o rato sobre o VTS irá ocultá-lo durante alguns segundos", "Al pasar el cursor sobre el VTS, se ocultará durante unos segundos." },
                new[] { "バーチャル時間で表示", "Display in virtual time", "Visualizzazione in tempo virtuale", "가상 시간으로 표시", "Exibir em Tempo Virtual", "Visualización en tiempo virtual" },
                new[] { "手前に表示する", "Display in front", "Portare in primo piano", "앞에 표시", "Traga para a frente", "Traer al frente" },
                new[] { "時間帯で文字色を変える", "Change text color by time zone", "Cambia il colore del testo in base all'ora del giorno", "시간대에 문자 색상 변경", "Alterar a cor do texto consoante a hora do dia", "Cambiar el color del texto según la hora del día" },
                new[] { "祝日のメインウィンドウ", "Holiday main window", "Finestra principale delle vacanze", "공휴일의 메인 창", "Janela principal de férias", "Ventana principal de vacaciones" },
                new[] { "キーボード設定", "Keyboard settings", "Impostazioni tastiera", "키보드 설정", "Definições do teclado", "Configuración del teclado" },
                new[] { "年月日を表示する", "Date display", "VisualizzazioneDellaData", "연월일 표시", "ExibiçãoDeData", "VisualizaciónDeFecha" },
                new[] { "上", "Top", "Sopra", "상단", "acima", "arriba" },
                new[] { "下", "Bottom", "Avanti", "바닥", "sob", "bajo" },
                new[] { "秒を表示する", "Seconds ", "MostraSecondi", "초 표시", "MostrarSegundos", "MostrarSegundos" },
                new[] { "秒のサイズを揃える", "MakeSecondsTheSameSize", "Fai i secondiDellaStessaDimensione", "초 크기 조정", "FaçaSegundosDoMesmoTamanho", "HazQueLosSegundosTenganElMismoTamaño" },
                new[] { "タイマーの進捗表示を反転する", "ReverseTimerProgress", "Inverti l'avanzamentoDelTimer", "타이머의 진행 표시를 반전", "ProgressoDoCronómetroReverso", "ProgresoDelTemporizadorInverso" },
                new[] { "スタートアップに登録する", "Register at startup", "Registrati all'avvio", "스타트업에 등록", "Registe-se na inicialização", "Registrarse al iniciar" },
                new[] { "1時間を", "1 hour", "Un'ora.", "1 시간을", "Uma hora.", "Una hora." },
                new[] { "秒でシミュレート", "Simulate in seconds", "Simula in pochi secondi", "초에 시뮬레이션", "Simule em segundos", "Simula en segundos" },
                new[] { "補正秒", "Second correction", "Secondi di correzione", "보정 초", "Segundos de Correcção", "Segundos de corrección" },
                new[] { "メイン画面のフォント", "Main screen font", "Carattere della schermata principale", "메인 화면 글꼴", "Fonte do ecrã principal", "Fuente de la pantalla principal" },
                new[] { "太字", "Bold", "Grassetto", "굵게", "Audacioso", "Atrevido" },
                new[] { "斜体", "Italic", "Corsivo", "기울임", "Itálico", "Cursiva" },
                new[] { "左マージン", "LeftMargin", "MargineSin", "왼쪽 여백", "MargemEsq", "Margenizq" },
                new[] { "上マージン", "TopMargin", "MargineSup", "위 마진", "MargemSup", "MargenSup" },
                new[] { "右マージン", "RightMargin", "MargineDes", "오른쪽 마진", "MargemDir", "MargenDer" },
                new[] { "下マージン", "BottomMargin", "MargineInf", "아래 여백", "MargemInf", "MargenInf" },
                new[] { "影を付ける", "AddShadow", "AggiungiOmbra", "그림자 달기", "AdicionarSombra", "AñadirSombra" },
                new[] { "影のマージン", "ShadowMargin", "MargineD'Ombra", "그림자 마진", "MargemDaSombra", "MargenDeSombra" },
                new[] { "影の色", "ShadowColor", "ColoreOmbra", "그림자 색", "CorDaSombra", "ColorDeLaSombra" },
                new[] { "ログを出力する", "Output log", "Estratto registro", "로그 출력", "Saída de registo", "Salida de registro" },
                new[] { "ログ表示に使用するプログラム", "Program used to display log", "Programma da utilizzare per visualizzare i log", "로그 표시에 사용하는 프로그램", "Programa para usar para visualizar logs", "Programa a utilizar para visualizar registros" },
                new[] { "参照", "Reference", "riferimento", "참조", "referência", "referencia" },
                new[] { "ログ表示", "Log display", "Visualizzazione registro", "로그 표시", "Exibição de registo", "Visualización de registro" },
                new[] { "ログクリア", "Log clear", "Cancella registro", "로그 클리어", "Limpar registo", "Borrar registro" },
                new[] { "INI表示", "INI display", "Visualizzazione INI", "INI 표시", "Exibição INI", "Pantalla INI" },
                new[] { "時 分 ア ラ ー ム", "Time Minute alarm", "Allarme ora minuto", "시 분 알람", "Alarme de hora e minuto", "Alarma de hora y minuto" },
                new[] { "日付指定を解除", "Cancel date specification", "Annulla selezione data", "날짜 지정 취소", "Cancelar seleção de data", "Cancelar selección de fecha" },
                new[] { "日付指定を解除します", "Cancel the date specification", "Annulla selezione data", "날짜 지정을 취소합니다.", "Cancelar seleção de data", "Cancelar selección de fecha" },
                new[] { "日付指定を解除しますか？", "Do you want to cancel the date selection?", "Vuoi annullare la selezione della data?", "날짜 지정을 취소하시겠습니까?", "Deseja cancelar a seleção da data?", "¿Quieres cancelar la selección de fecha?" },
                new[] { "：", "：", "：", "：", "：", "：" },
                new[] { "毎 時 ア ラ ー ム", "Hourly alarm", "Sveglia oraria", "매시간 알람", "Alarme de hora a hora", "Alarma horaria" },
                new[] { "毎時", "Hourly", "Ogni ora", "매시간", "A cada hora", "Cada hora" },
                new[] { "分", "Min", "minuti", "분", "minutos", "minutos" },
                new[] { "日", "Day", "giorno", "일", "dia", "día" },
                new[] { "URL監視", "URL monitoring", "Monitoraggio URL", "URL 모니터링", "Monitorização de URL", "Monitoreo de URL" },
                new[] { "検索ワード", "word", "parola", "검색 단어", "palavra", "palabra" },
                new[] { "監視URLで検索ワードが見つかった場合アラームで通知", "Send alarm if search word is found in monitored URL", "Ricevi un allarme se una parola cercata viene trovata nell'URL monitorato", "감시 URL에서 검색 단어가 발견되면 알람으로 알림", "Receba um alarme se for encontrada uma palavra de pesquisa no URL monitorizado", "Recibir una alarma si se encuentra una palabra de búsqueda en la URL monitoreada" },
                new[] { "キャンセル", "Cancel", "cancellare", "취소", "cancelar", "Cancelar" },
                new[] { "開始", "Start", "inizio", "시작", "começar", "comenzar" },
                new[] { "停止", "Stop", "Fermare", "정지", "Parar", "Detener" },
                new[] { "まで", "Until", "A", "까지", "para", "a" },
                new[] { "アラーム履歴", "Alarm history", "Cronologia allarmi", "알람 이력", "Histórico de alarmes", "Historial de alarmas" },
                new[] { "時刻", "Time", "tempo", "시간", "tempo", "tiempo" },
                new[] { "ページ", "Page", "pagina", "페이지", "página", "página" },
                new[] { "種別", "Type", "tipo", "종별", "tipo", "tipo" },
                new[] { "アラーム名", "Alarm name", "Nome allarme", "알람 이름", "Nome do alarme", "Nombre de la alarma" },
                new[] { "参\u3000照", "Browse", "riferimento", "참조", "referência", "referencia" },
                new[] { "クリックでカレンダー表示", "Click to display calendar", "Clicca per visualizzare il calendario", "클릭으로 캘린더 표시", "Clique para ver o calendário", "Haga clic para ver el calendario" },
                new[] { "時分アラーム用貼り付け情報を作成します", "Create paste information for hour and minute alarm", "Crea informazioni di incollaggio per l'allarme di ore e minuti", "시분 경보 붙여넣기 정보를 만듭니다", "Criar informação de colagem para alarme de hora e minuto", "Crear información de pasta para alarma de horas y minutos" },
                new[] { "アラーム情報作成", "Create alarm information", "Creazione di informazioni di allarme", "알람 정보 생성", "Criação de informação de alarme", "Creación de información de alarma" },
                new[] { "検\u3000索", "Search", "ricerca", "검색", "procurar", "buscar" },
                new[] { "クリア", "Clear", "Chiaro", "클리어", "Claro", "Claro" },
                new[] { "閉じる", "Close", "vicino", "닫기", "fechar", "cerca" },
                new[] { "地域", "Area", "regione", "지역", "região", "región" },
                new[] { "日本との時差", "Time difference from Japan", "Differenza oraria con il Giappone", "일본과의 시차", "Diferença de fuso horário com o Japão", "Diferencia horaria con Japón" },
                new[] { "絞り込み地域を入力", "Enter a region to narrow down your search", "Inserisci la tua regione", "좁은 영역 입력", "Introduza a sua região", "Ingresa tu región" },
                new[] { "アラーム検索", "Search for alarms", "Ricerca allarme", "알람 검색", "Procura de Alarme", "Búsqueda de alarmas" },
                new[] { "年", "Year", "anno", "년", "ano", "año" },
                new[] { "以降", "After", "in avanti", "이후", "em diante", "adelante" },
                new[] { "以前", "Before", "Precedentemente", "이전", "Anteriormente", "Previamente" },
                new[] { "ggyy年", "ggyy year", "anni ggy", "ggyy 년", "anos ggyy", "años ggy" },
                new[] { "西暦", "Gregorian calendar year", "Anno", "기원", "Ano", "Año" },
                new[] { "から", "From", "da", "에서", "de", "de" },
                new[] { "元年", "First year", "Primo anno", "원년", "Primeiro Ano", "Primer año" },
                new[] { "明治元年", "First year of the Meiji era", "Il primo anno dell'era Meiji", "메이지 원년", "O primeiro ano da era Meiji", "El primer año de la era Meiji" },
                new[] { "アラーム履歴をクリアしてよろしいですか？", "Are you sure you want to clear the alarm history?", "Sei sicuro di voler cancellare la cronologia degli allarmi?", "알람 내역을 지우시겠습니까?", "Tem a certeza de que pretende limpar o histórico de alarmes?", "¿Está seguro de que desea borrar el historial de alarmas?" },
                new[] { "クリアしたアラームログは戻せません", "Cleared alarm logs cannot be restored", "I registri degli allarmi cancellati non possono essere ripristinati", "클리어한 알람 로그는 되돌릴 수 없습니다", "Os registos de alarmes limpos não podem ser restaurados", "Los registros de alarma borrados no se pueden restaurar" },
                new[] { "リアル/バーチャル", "Real/Virtual", "Reale/Virtuale", "리얼/가상", "Real/Virtual", "Real/Virtual" },
                new[] { "プログレスバーの色", "ProgressBarColor", "ColoreDellaBarraDiAvanzamento", "프로그레스 바 색상", "CorDaBarraDeProgresso", "ColorDeLaBarraDeProgreso" },
                new[] { "マーク色", "Mark color", "Segna il colore", "마크색", "Cor da marca", "Marcar color" },
                new[] { "スヌーズ", "Snooze", "Posticipare", "스누즈", "Soneca", "Siesta" },
                new[] { "間隔", "Interval", "intervallo", "간격", "intervalo", "intervalo" },
                new[] { "リピート", "Repeat", "ripetere", "반복", "repita", "repetir" },
                new[] { "監視URL", "Monitoring URL", "URL di monitoraggio", "감시 URL", "URL de monitorização", "URL de monitoreo" },
                new[] { "日付を指定", "Specify date", "Scegli una data", "날짜 지정", "Escolha uma data", "Elige una fecha" },
                new[] { "今年", "ThisYear", "quest'anno", "올해", "esteAno", "esteAño" },
                new[] { "毎年", "EveryYear", "OgniAnno", "매년", "TodosOsAnos", "CadaAño" },
                new[] { "毎月", "EveryMon", "mensile", "매월", "mensal", "mensual" },
                new[] { "月末", "EndOfMon", "FineDelMese", "월말", "FimDoMês", "FinDeMes" },
                new[] { "日付補正", "DateCorrection", "CorrezioneData", "날짜 보정", "CorreçãoDeData", "CorrecciónDeFecha" },
                new[] { "アラーム時刻", "Alarm time", "Ora della sveglia", "알람 시간", "Hora do alarme", "Hora de alarma" },
                new[] { "秒", "Sec", "Secondi", "초", "Segundos", "Segundos" },
                new[] { "年月日時分秒で設定", "Set by year, month, day, hour, minute, and second", "Impostato per data, ora, minuti e secondi", "년월 일시 분초로 설정", "Definido por data, hora, minuto e segundo", "Establecer por fecha, hora, minutos y segundos" },
                new[] { "適用して開始", "Apply and start", "Applica e inizia", "적용 및 시작", "Aplicar e começar", "Aplica y comienza" },
                new[] { "目標値から設定", " SetFromTargetValue", "ImpostatoDalValoreTarget", "목표 값에서 설정", "Definido a PartirDoValorAlvo", "Establecer a PartirDelValorObjetivo" },
                new[] { "リアル再生ファイル", "RealPlaybackFile", "FileDiRiproduzioneReale", "실제 재생 파일", "FicheiroDeReproduçãoReal", "ArchivoDeReproducciónReal" },
                new[] { "再生", "Play", "riproduzione", "재생", "reprodução", "reproducción" },
                new[] { "再生ファイルリセット", "Reset playback file", "Reimposta file di riproduzione", "재생 파일 재설정", "RedefinirFicheiroDeReprodução", "RestablecerArchivoDeReproducción" },
                new[] { "バーチャル再生ファイル", "VirtualPlaybackFile", "FileDiRigenerazioneVirtuale", "가상 재생 파일", "ArquivoDeRegeneraçãoVirtual", "ArchivoDeRegeneraciónVirtual" },
                new[] { "外部プログラムの実行", "ExecuteExternalProgram", "EsecuzioneDiUnProgrammaEsterno", "외부 프로그램 실행", "ExecutarUmProgramaExterno", "EjecutarUnProgramaExterno" },
                new[] { "実行", "Execute", "esecuzione", "실행", "execução", "ejecución" },
                new[] { "繰り返し", "Repeat", "ripetizione", "반복", "repetição", "repetición" },
                new[] { "月曜", "Monday", "Lunedi", "월요일", "Segunda-feira", "Lunes" },
                new[] { "火曜", "Tuesday", "Martedì", "화요일", "Terça-feira", "Martes" },
                new[] { "水曜", "Wednesday", "Mercoledì", "수요일", "Quarta-feira", "Miércoles" },
                new[] { "木曜", "Thursday", "Giovedì", "목요일", "Quinta-feira", "Jueves" },
                new[] { "金曜", "Friday", "Venerdì", "금요일", "Sexta-feira", "Viernes" },
                new[] { "土曜", "Saturday", "Sabato", "토요일", "Sábado", "Sábado" },
                new[] { "日曜", "Sunday", "Domenica", "일요일", "Domingo", "Domingo" },
                new[] { "祝日", "Holiday", "vacanza", "공휴일", "feriado", "día festivo" },
                new[] { "全選択", "Select all", "Seleziona tutto", "전체 선택", "Selecionar tudo", "Seleccionar todo" },
                new[] { "全解除", "Deselect all", "Tutti rilasciati", "모두 해제", "Todos libertados", "Todos liberados" },
                new[] { "メモ", "Memo", "Nota", "메모", "Observação", "Nota" },
                new[] { "URLをダブルクリックでブラウザ表示", "Double-click URL to display in browser", "Fare doppio clic sull'URL per visualizzarlo nel browser", "URL을 더블 클릭하여 브라우저 표시", "Clique duas vezes no URL para o apresentar no browser", "Haga doble clic en la URL para mostrarla en el navegador" },
                new[] { "時分アラーム", "Hour and Minute Alarm", "Sveglia ora/minuti", "시분 경보", "AlarmeDeHora/minuto", "AlarmaDeHora/minuto" },
                new[] { "毎時アラーム", "Hourly alarm", "Sveglia oraria", "매시간 경보", "AlarmeDeHoraA hora", "AlarmaHoraria" },
                new[] { "タイマー", "Timer", "Temporizzatore", "타이머", "Temporizador", "Temporizador" },
                new[] { "タイマー1", "Timer1", "Temporizzatore1", "타이머1", "Temporizador1", "Temporizador1" },
                new[] { "タイマー2", "Timer2", "Temporizzatore2", "타이머2", "Temporizador2", "Temporizador2" },
                new[] { "は存在しないため前日に設定をしました", "does not exist so I set it the day before", "non esisteva quindi l'ho impostato il giorno prima", "존재하지 않기 때문에 전날 설정했습니다.", "não existia por isso configurei no dia anterior", "no existía así que lo configuré el día anterior" },
                new[] { "は存在しません", "does not exist", "non esiste", "존재하지 않음", "não existe", "no existe" },
                new[] { "カレンダーで日付を指定してください", "Please select a date on the calendar", "Scegli una data sul calendario", "캘린더에서 날짜를 지정하세요.", "Escolha uma data no calendário", "Elige una fecha en el calendario" },
                new[] { "過去の日時は指定できません", "You cannot specify a date in the past.", "Non è possibile specificare una data passata.", "과거 날짜 및 시간은 지정할 수 없습니다.", "Não pode especificar uma data no passado.", "No se puede especificar una fecha pasada." },
                new[] { "過去の日時です", "It is a past date and time", "È una data e un'ora passate", "과거의 날짜와 시간입니다.", "É uma data e uma hora passadas.", "Es una fecha y hora pasadas." },
                new[] { "にアラーム設定しました", "I set an alarm for", "Ho impostato una sveglia per", "에 알람 설정", "programei um alarme para", "Configuré una alarma para" },
                new[] { "が見つかりませんでした", "was not found", "non è stato possibile trovarlo", "찾을 수 없습니다.", "não pôde ser encontrado", "no se pudo encontrar" },
                new[] { "はカウントダウン中です\r\n新たに開始してもよろしいですか？", "is counting down\r\nWould you like to start again?", "sta contando alla rovescia\r\nVuoi ricominciare?", "카운트다운 중입니다.\r\n새로 시작하시겠습니까?", "está em contagem decrescente\r\nQuer começar de novo?", "está contando hacia atrás\r\n¿Quieres empezar de nuevo?" },
                new[] { "無効なURLです", "Invalid URL", "URL non valido", "잘못된 URL입니다.", "URL inválido", "URL no válida" },
                new[] { "時間", "Time", "tempo", "시간", "tempo", "tiempo" },
                new[] { "ボックスをクリックしてキーを設定", "Click the box to set the key", "Fare clic sulla casella per impostare la chiave", "박스를 클릭하여 키 설정", "Clique na caixa para definir a chave", "Haga clic en el cuadro para configurar la clave" },
                new[] { "元のサイズに戻す", "Return to original size", "Ripristina le dimensioni originali", "원본 크기로 되돌리기", "Restaurar ao tamanho original", "Restaurar al tamaño original" },
                new[] { "アラーム停止", "Stop alarm", "Allarme fermato", "알람 정지", "Alarme parado", "Alarma detenida" },
                new[] { "設定表示", "Display Settings", "Impostazioni di visualizzazione", "설정 표시", "Configurações de visualização", "Configuración de pantalla" },
                new[] { "離席モードの切替", "Toggle Away Mode", "Attiva/disattiva modalità assente", "이석 모드 전환", "Alternar modo ausente", "Activar o desactivar el modo Ausente" },
                new[] { "位置とサイズの保存", "Save position and size", "Salva posizione e dimensione", "위치 및 크기 저장", "Guardar posição e tamanho", "Guardar posición y tamaño" },
                new[] { "拡大表示", "View larger image", "Visualizza l'immagine più grande", "확대 표시", "Ver imagem maior", "Ver imagen más grande" },
                new[] { "デフォルトポジション1の読み込み", "Load default position1", "Leggi posizione predefinita1", "기본 위치1 로드", "Ler posição padrão1", "Leer posición predeterminada1" },
                new[] { "デフォルトポジション2の読み込み", "Load default position2", "Leggi posizione predefinita2", "기본 위치2 로드", "Leia a posição padrão2", "Leer posición predeterminada2" },
                new[] { "割り当てるキーを押下", "Press the key to assign", "Premi il tasto che vuoi assegnare", "할당할 키를 누르십시오.", "Pressione a tecla que pretende atribuir", "Presione la tecla que desea asignar" },
                new[] { "と競合しています", " is in conflict with", "conflitti con", " 와 경쟁", "conflitos com", "conflictos con" },
                new[] { "キー", "Key", "chiave", "키", "chave", "llave" },
                new[] { "テンキー", "Number pad", "Tastierino numerico", "숫자 키패드", "Teclado numérico", "Teclado numérico" },
                new[] { "左Windows", "Left Windows", "Finestre di sinistra", "왼쪽 Windows", "Janelas Esquerdas", "Ventanas izquierdas" },
                new[] { "右Windows", "Right Windows", "Finestre giuste", "오른쪽 Windows", "Janelas certas", "Ventanas correctas" },
                new[] { "アプリケーション", "application", "applicazione", "신청", "aplicação", "solicitud" },
                new[] { "コンピュータスリープ", "Computer Sleep", "Sospensione del computer", "컴퓨터 수면", "Suspensão do computador", "Suspensión de la computadora" },
                new[] { "区切り記号", "Delimiters", "Delimitatore", "구분 기호", "Delimitador", "Delimitador" },
                new[] { "OEM固有", "OEM Specific", "Specifico OEM", "OEM 고유", "Específico OEM", "Específico del OEM" },
                new[] { "キーボード以外の入力手段に使用される32 ビット仮想キー値の下位ワード", "The low word of a 32-bit virtual key value used for input methods other than a keyboard.", "La parola bassa di un valore di chiave virtuale a 32 bit utilizzata per metodi di input senza tastiera.", "키보드 이외의 입력 수단에 사용되는 32 비트 가상 키 값의 하위 워드", "A palavra baixa de um valor de chave virtual de 32 bits utilizada para métodos de entrada sem teclado.", "La palabra baja de un valor de clave virtual de 32 bits utilizada para métodos de entrada que no son de teclado." },
                new[] { "[英数 CapsLock]", "[Alphanumeric Caps Lock]", "[Blocco maiuscole inglese]", "[영수 CapsLock]", "[Caps Lock em inglês]", "[Bloq Mayúsculas en inglés]" },
                new[] { "左Shift", "Left Shift", "Maiusc a sinistra", "왼쪽 Shift", "Deslocamento para a esquerda", "Desplazamiento a la izquierda" },
                new[] { "右Shift", "Right Shift", "Maiusc a destra", "오른쪽 Shift", "Deslocamento para a direita", "Desplazamiento a la derecha" },
                new[] { "左Ctrl", "Left Ctrl", "Ctrl sinistro", "왼쪽 Ctrl", "Ctrl Esquerdo", "Ctrl izquierdo" },
                new[] { "右Ctrl", "Right Ctrl", "Ctrl destro", "오른쪽 Ctrl", "Ctrl direito", "Ctrl derecho" },
                new[] { "左Alt", "Left Alt", "Alt sinistro", "왼쪽 Alt", "Alt Esquerdo", "Alt izquierda" },
                new[] { "右Alt", "Right Alt", "Alt destro", "오른쪽 Alt", "Alt direita", "Alt derecha" },
                new[] { "ブラウザーの戻る", "Browser Back", "Browser indietro", "브라우저 뒤로", "Navegador de volta", "Navegador atrás" },
                new[] { "ブラウザーの進む", "Browser Forward", "Browser in avanti", "브라우저 진행", "Navegador para a frente", "Navegador hacia adelante" },
                new[] { "ブラウザーの更新の", "Browser Refresh", "Aggiornamento del browser", "브라우저 업데이트", "Atualização do browser", "Actualización del navegador" },
                new[] { "ブラウザーの停止", "Browser Stop", "Blocco del browser", "브라우저 중지", "Navegador bloqueado", "El navegador se bloquea" },
                new[] { "ブラウザーの検索", "Browser Search", "Ricerca nel browser", "브라우저 검색", "Pesquisa no browser", "Búsqueda en el navegador" },
                new[] { "ブラウザーのお気に入り", "Browser Favorites", "Preferiti del browser", "브라우저 즐겨찾기", "Favoritos do browser", "Favoritos del navegador" },
                new[] { "ブラウザーの開始およびホーム", "Browser Start and Home", "Avvio e Home del browser", "브라우저 시작 및 홈", "Início e Início do Navegador", "Inicio y página de inicio del navegador" },
                new[] { "音量ミュート", "Volume Mute", "Volume disattivato", "음량 음소거", "Silenciar volume", "Silenciar volumen" },
                new[] { "音量ダウン", "Volume Down", "Volume giù", "볼륨 다운", "Diminuir volume", "Bajar volumen" },
                new[] { "音量アップ", "Volume Up", "Alza il volume", "볼륨 업", "Aumentar volume", "Subir volumen" },
                new[] { "予約済", "Reserved", "Prenotato", "예약됨", "Reservado", "Reservado" },
                new[] { "はい", "Yes", "SÌ", "예", "sim", "Sí" },
                new[] { "いいえ", "No", "NO", "아니오", "não", "No" },
                new[] { "再試行", "Retry", "Riprova", "재시도", "Repetir", "Rever" },
                new[] { "で停止", " Stop at", "Fermati a", " 에서 중지", "Parar em", "Parar en" },
                new[] { "でスヌーズ解除", "Turn off snus", "SpegnereLoSnus", "에서 스누스 해제", "Desligue o snus", "Apaga el snus" },
                new[] { "が見つかりました\r\nダウンロードページを開きますか？", "Found\r\nDo you want to open the download page?", "Trovato\r\nVuoi aprire la pagina di download?", "발견되었습니다\r\n다운로드 페이지를 여시겠습니까?", "Encontrado\r\nDeseja abrir a página de download?", "Encontrado\r\n¿Quieres abrir la página de descarga?" },
                new[] { "最新バージョンです", "This is the latest version", "Questa è l'ultima versione.", "최신 버전입니다.", "Esta é a versão mais recente.", "Esta es la última versión." },
                new[] { "再生ファイル", "PlaybackFile", "FileDiRiproduzione", "재생 파일", "FicheiroDeReprodução", "ArchivoDeReproducción" },
                new[] { "目標値", "Target value", "Valore obiettivo", "목표 값", "Valor alvo", "Valor objetivo" },
                new[] { "現在値", "Current Value", "Valore attuale", "현재값", "Valor atual", "Valor actual" },
                new[] { "増加値", "IncrementValue", "ValoreIncrementale", "증가 값", "ValorIncremental", "ValorIncremental" },
                new[] { "すぐにタイマーを開始", "Start the timer now", "Avvia il timer ora", "즉시 타이머 시작", "Inicie o cronómetro agora", "Inicie el cronómetro ahora" },
                new[] { "VTSに関するお問い合わせをご記入の上、送信してください。", "Please fill out and submit your inquiry for VTS", "Compila e invia la tua richiesta VTS.", "VTS에 대한 문의사항을 작성하여 제출해 주세요.", "Por favor, preencha e envie a sua consulta VTS.", "Por favor, rellene y envíe su consulta VTS." },
                new[] { "補正日数", "CorrectionDays", "GiorniDiCorrezione", "보정 일수", "DiasDeCorreção", "DíasDeCorrección" },
                new[] { "アップデートが完了しました", "Update completed", "Aggiornamento completato", "업데이트가 완료되었습니다.", "Atualização concluída", "Actualización completa" },
                new[] { "※以下略…", "※The rest is omitted…", "※Il resto è omesso...", "※이하 약...", "※O resto é omitido...", "※El resto se omite..." },
                new[] { "ここには来ないはず", "I shouldn't have come here", "Non dovresti essere qui.", "여기에 오지 않아야합니다.", "Não devia estar aqui.", "No deberías estar aquí." },
                new[] { "現在の位置を記憶しました", "Current location remembered", "Posizione attuale memorizzata", "현재 위치를 기억했습니다.", "Localização atual memorizada", "Ubicación actual memorizada" },
                new[] { "毎月月末設定されたアラームです", "This is an alarm set at the end of every month.", "Si tratta di una sveglia impostata alla fine di ogni mese.", "매월 월말 설정된 알람입니다.", "Este é um alarme definido no final de cada mês.", "Esta es una alarma que se activa al final de cada mes." },
                new[] { "毎月設定されたアラームです", "This is a monthly alarm", "Questo è un allarme mensile.", "매월 설정된 알람입니다.", "Este é um alarme mensal.", "Esta es una alarma mensual." },
                new[] { "毎年設定されたアラームです", "This is an alarm set every year.", "Questo è un allarme che viene impostato ogni anno.", "매년 설정된 알람입니다.", "Este é um alarme que é acionado todos os anos.", "Esta es una alarma que se activa todos los años." },
                new[] { "日付指定のため、\r\nアラームをOFFにします", "Turn off the alarm for the specified date", "\r\nL'allarme verrà disattivato a causa della data specificata", "날짜 지정을 위해 \r\n알람을 OFF로 설정합니다.", "\r\nO alarme será desligado devido à especificação da data", "\r\nLa alarma se desactivará debido a la especificación de la fecha" },
                new[] { "次年の同日に再設定しますか？", "Would you like to reset it to\r\n the same date next year?", "Vorresti reimpostarlo alla stessa\r\ndata dell'anno prossimo?", "다음해 같은 날에 재설정하시겠습니까?", "Gostaria de redefini-lo para a\r\nmesma data no próximo ano?", "¿Te gustaría restablecerlo a la\r\nmisma fecha el próximo año?" },
                new[] { "検索ワードが見つかりました\r\n監視を終了します", "Search word found\r\nMonitoring will end", "Parola di ricerca trovata\r\nIl monitoraggio terminerà", "검색어를 찾았습니다.\r\n감시를 종료합니다.", "Palavra de pesquisa encontrada\r\nA monitorização será encerrada", "Palabra de búsqueda encontrada\r\nEl seguimiento finalizará" },
                new[] { "アラーム履歴はありません", "There is no alarm history", "Non c'è nessuna cronologia degli allarmi", "알람 이력 없음", "Não há histórico de alarmes", "No hay historial de alarmas" },
                new[] { "タイムスタンプ", "Timestamp", "marca temporale", "타임스탬프", "Carimbo de data/hora", "Marca de tiempo" },
                new[] { "全てのファイル", "AllFiles", "Tutti i file", "모든 파일", "TodosOsFicheiros", "TodosLosArchivos" },
                new[] { "ファイル", "file", "file", "파일", "arquivo", "archivo" },
                new[] { "メディアファイル", "Media files", "File multimediali", "미디어 파일", "FicheirosDeMídia", "ArchivosMultimedia" },
                new[] { "現在値は目標値以下の値を入力してください", "Please enter a value equal to or less than the target value.", "Inserisci un valore inferiore o uguale al valore target", "현재값은 목표값 이하의 값을 입력하세요.", "Por favor, introduza um valor inferior ou igual ao valor alvo", "Por favor, introduzca un valor que sea menor o igual al valor objetivo" },
                new[] { "ショートカットキーを使う", "Use shortcut keys", "Usa i tasti di scelta rapida", "단축키 사용", "Utilizar teclas de atalho", "Usar teclas de acceso directo" },
                new[] { "言語", "Language", "lingua", "언어", "linguagem", "idioma" },
                new[] { "日本語", "Japanese", "Giapponese", "일본어", "Japonês", "Japonés" },
                new[] { "英語", "English", "Inglese", "영어", "Inglês", "Inglés" },
                new[] { "韓国語", "Korean", "Coreano", "한국어", "Coreano", "Coreano" },
                new[] { "が見つかりました\r\nアップデートしますか？", "Found\r\nDo you want to update ?", "Trovato\r\nVuoi aggiornare?", "를 찾았습니다.\r\n업데이트하시겠습니까?", "Encontrado\r\nDeseja atualizar?", "Encontrado\r\n¿Quieres actualizar?" },
                new[] { "アップデートに失敗しました\r\nダウンロードページを開きますか？", "Update failed.\r\nDo you want to open the download page?", "Aggiornamento non riuscito.\r\nVuoi aprire la pagina di download?", "업데이트에 실패했습니다.\r\n다운로드 페이지를 엽니까?", "A atualização falhou. \r\nDeseja abrir a página de download?", "Error en la actualización.\r\n¿Quieres abrir la página de descarga?" },
                new[] { "過去の日付が指定されています\r\n次年の同日に再設定しますか？", "The date specified is in the past.\r\nDo you want to reset it to the same date next year?", "La data specificata è passata.\r\nVuoi reimpostarla sulla stessa data dell'anno prossimo?", "과거 날짜가 지정되었습니다.\r\n내년 같은 날짜로 다시 설정하시겠습니까?", "A data especificada está no passado. \r\nDeseja redefini-la para a mesma data no próximo ano?", "La fecha especificada es del pasado. ¿Desea restablecerla a\r\nla misma fecha el próximo año?" },
                new[] { "設定はOKボタンの押下後に適用されます", "The settings will be applied after\r\nyou press the OK button.", "Le impostazioni verranno applicate\r\ndopo aver premuto il pulsante OK.", "설정은 OK 버튼을 누른 후 적용됩니다.", "As definições serão aplicadas depois\r\nde premir o botão OK.", "Los ajustes se aplicarán después\r\nde presionar el botón OK." },
                new[] { "タイマーの稼働状態もコピーしますか？", "Do you want to copy the timer running state as well?", "Vuoi copiare anche lo stato di esecuzione del timer?", "타이머의 작동 상태도 복사하시겠습니까?", "Quer copiar o estado de execução do temporizador também?", "¿Quieres copiar también el estado de ejecución del temporizador?" },
                new[] { "過去の日時のため日付指定をできませんでした", "Unable to specify date because it is in the past", "Impossibile specificare la data perché è nel passato", "과거의 날짜와 시간으로 인해 날짜를 지정할 수 없습니다.", "Não é possível especificar a data porque já passou", "No se puede especificar la fecha porque es del pasado" },
                new[] { "時刻指定を見直してください", "Please review the time setting.", "Si prega di controllare l'impostazione dell'ora.", "시간 지정을 검토하십시오.", "Por favor, reveja a definição de tempo.", "Revise la configuración de la hora." },
                new[] { "マーク解除", "Unmark", "Deseleziona", "마크 해제", "Desmarcar", "Desmarcar" },
                new[] { "ログを削除してももよろしいですか？", "Are you sure you want to delete the log?", "Sei sicuro di voler eliminare il registro?", "로그를 삭제하시겠습니까?", "Tem a certeza de que pretende eliminar o registo?", "¿Está seguro de que desea eliminar el registro?" },
                new[] { "次回起動時から有効になります", "It will be effective from the next startup.", "Sarà efficace a partire dalla prossima messa in funzione.", "다음 부팅시부터 활성화됩니다.", "Entrará em vigor a partir da próxima inicialização.", "Será efectivo a partir del próximo arranque." },
                new[] { "ゲームモードでVTSを操作する場合はCtrlキーを押下しながらVTSをポイントして下さい", "To operate VTS in game mode, hold down the Ctrl key and point to VTS.", "Per utilizzare VTS in modalità gioco, tenere premuto il tasto Ctrl e puntare su VTS.", "게임 모드에서 VTS를 조작하는 경우 Ctrl 키를 누르면서 VTS를 가리킵니다.", "Para operar o VTS no modo de jogo, mantenha premida a tecla Ctrl e aponte para VTS.", "Para operar VTS en modo de juego, mantenga presionada la tecla Ctrl y señale VTS." },
                new[] { "完全に透明化しますか？", "Do you want to make it completely transparent?", "Vuoi renderlo completamente trasparente?", "완전히 투명하게 하시겠습니까?", "Quer torná-lo completamente transparente?", "¿Quieres hacerlo completamente transparente?" },
                new[] { "完全透明化を設定しました\r\n以降のVTSの操作は時刻の文字をクリックしてください", "Full transparency has been set.\r\nClick on the time text to operate VTS from now on.", "È stata impostata la trasparenza completa.\r\nFare clic sul testo dell'ora per utilizzare VTS da ora in poi.", "완전 투명화를 설정했습니다\r\n이후의 VTS의 조작은 시각의 문자를 클릭해 주세요", "A transparência total foi definida. \r\nClique no texto de tempo para operar o VTS a partir de agora.", "Se ha establecido una transparencia total.\r\nHaga clic en el texto de la hora para operar VTS a partir de ahora." },
                new[] { "言語切替適用のため再起動します", "Restart to apply the language change", "Riavvia per applicare la modifica della lingua", "언어 전환 적용을 위해 재부팅", "Reinicie para aplicar a alteração de idioma", "Reiniciar para aplicar el cambio de idioma" },
            };

            // Every row must have exactly six entries. GetWord indexes up to 5, and a shorter row
            // would throw IndexOutOfRangeException there.
            foreach (var word in words)
            {
                // Dictionary.Add throws ArgumentException on a duplicate key, so each Japanese
                // text may appear only once in the table. Keys that differ only by an ideographic
                // space (U+3000) count as different keys.
                WordDic.Add(word[0], word);
            }
        }

        /// <summary>
        /// Date for the current local time, built the same way as GetCountryYmdString(DateTime). It
        /// has no weekday, despite the "Full" in the name.
        /// </summary>
        public static string GetFullCountryNowYmdString()
        {
            // DateTime.Now is local time. In Country format the result is the fixed pattern for
            // Lang, applied with the current culture. In User format it is whatever YmdFormatStr
            // produces, so it can hold a weekday, or even a time of day, when the user pattern
            // asks for one.
            return GetCountryYmdString(DateTime.Now);
        }

        /// <summary>
        /// Replaces each ASCII digit 0-9 with '8' and keeps every other character. For example
        /// "12/3(Fri)" becomes "88/8(Fri)". Full-width and other non-ASCII digits are left
        /// unchanged. A null argument throws at ToCharArray.
        /// </summary>
        public static string GetYmd8888String(string srcYmd)
        {
            // The result starts empty, so an empty srcYmd skips the loop and returns an empty
            // string.
            string retStr = "";
            // The array holds UTF-16 code units. A character outside the Basic Multilingual Plane
            // takes two units, and neither unit is an ASCII digit, so both are copied through
            // unchanged.
            char[] charArray = srcYmd.ToCharArray();
            // Each input unit produces exactly one output unit, either "8" or itself, so the
            // result has the same length as srcYmd. A string formatted with a proportional font
            // can then be replaced by one made of the same separators and a single repeated digit.
            foreach (var ch in charArray)
            {
                // String concatenation in a loop builds a new string per character, which is
                // acceptable for date-length input.
                retStr += ((ch >= '0' && ch <= '9') ? "8" : ch.ToString());
            }

            // For input "12-03-" followed by a four-digit year, the result is "88-88-8888".
            // Separators and letters pass through as they were.
            return retStr;
        }

        /// <summary>
        /// 国別時系形式年月日曜日
        /// </summary>
        public static string GetFullCountryYmdString(DateTime dateTime, string start="", string end="")
        {
            // The weekday is appended only in Country format. In User format, YmdFormatStr is
            // expected to carry any weekday itself (for example with "ddd"). start and end wrap
            // the weekday only, such as "(" and ")".
            string retStr = GetCountryYmdString(dateTime);

            // The test is "not User" rather than "is Country", so an unrecognised YmdFormat value
            // also gets the weekday. In Country format the two halves use different cultures: the
            // date part follows the thread's current culture, while the weekday follows Lang.
            if (YmdFormat != DateFormat.User)
                retStr += GetCountryDayOfWeekString(dateTime, start, end);

            // Example: Lang Eng, Country format, start "(" and end ")". A Friday on day three of
            // the twelfth month gives "12-03-", the four-digit year and "(Fri)", with no space
            // before the parenthesis.
            return retStr;
        }

        /// <summary>
        /// Builds the date from separate parts. An impossible combination such as month 13 or day
        /// 31 in a 30-day month makes the DateTime constructor throw. The catch turns that into the
        /// text "Parameter Error" instead of an exception.
        /// </summary>
        public static string GetCountryDayOfWeekString(int year, int month, int day, string start = "", string end = "")
        {
            // Declared outside the try but used only inside it; nothing reads it after the catch.
            DateTime t1;
            // Every path assigns retStr before the return, either the formatted weekday or the
            // error text.
            string retStr;
            // The try also covers the formatting call, so an exception thrown while the weekday
            // string is built is reported as Parameter Error as well.
            try
            {
                // DateTime accepts years 1 to 9999, months 1 to 12, and days up to the length of
                // that month, with February 29 only in leap years. Anything outside those ranges
                // throws ArgumentOutOfRangeException, which the catch below takes.
                t1 = new DateTime(year, month, day);
                // Hands off to the DateTime overload, so the weekday language is resolved there
                // from Lang, YmdFormat and WeekdayCulture.
                retStr = GetCountryDayOfWeekString(t1, start, end);
            }
            catch
            {
                // The bare catch takes every exception type, so a caller cannot tell a bad date
                // from any other failure. The text is fixed English in every interface language
                // and does not go through GetWord.
                retStr = "Parameter Error";
            }

            // The result is either the wrapped weekday, such as "(Fri)", or Parameter Error. The
            // only statements outside the try are declarations and this return, so this overload
            // returns a string instead of throwing.
            return retStr;
        }

        /// <summary>
        /// Expects "yyyymmdd": characters 0-3 are the year, 4-5 the month, 6-7 the day. Anything
        /// after the eighth character is ignored. A null argument throws at Length.
        /// </summary>
        public static string GetCountryDayOfWeekString(string yyyymmdd, string start ="", string end = "")
        {
            // Checking the length first keeps the Substring calls below from throwing on short
            // input.
            if(yyyymmdd.Length < 8)
            {
                // Too-short input gets the same fixed text as an impossible date, so a caller sees
                // one error string for every kind of bad input.
                return "Parameter Error";
            }

            // The parts are taken by position only, and no separators are expected. For the input
            // "12345678" the year is "1234", the month "56" and the day "78".
            var syear = yyyymmdd.Substring(0, 4);
            // The month is the characters at positions 4 and 5. A one-digit month must be
            // zero-padded, or the day digits shift into the month.
            var smonth = yyyymmdd.Substring(4, 2);
            // The day is positions 6 and 7, and characters from position 8 onward are never read.
            // So "12345678xyz" is handled exactly like "12345678".
            var sday = yyyymmdd.Substring(6, 2);

            // The zero starting values are not what the check below relies on: TryParse writes its
            // out argument in every case and stores 0 when parsing fails.
            int year = 0;
            int month = 0;
            int day = 0;

            // A failed TryParse leaves 0. Because no valid part can be 0, the zero check below
            // catches non-numeric input, while range errors are left to the DateTime constructor
            // in the int overload.
            int.TryParse(syear, out year);
            // A month of " 5" parses as 5, and "-1" parses as -1. Neither is caught by the zero
            // check.
            int.TryParse(smonth, out month);
            // A day of "00" parses successfully to 0, so the zero check rejects it just as it
            // rejects non-numeric text.
            int.TryParse(sday, out day);

            // A negative part passes this check because it is not zero. For example, a month of
            // "-1" reaches the int overload, where the DateTime constructor throws and the catch
            // returns Parameter Error, so the caller sees the same text.
            if(year == 0 || month == 0 || day == 0)
            {
                // Returned directly, without building a DateTime, for any part that is non-numeric
                // or zero.
                return "Parameter Error";
            }

            // For "12345678", month 56 passes the zero check, but the DateTime constructor then
            // throws and the int overload returns Parameter Error. Only exceptions are turned into
            // that text; valid parts give the weekday wrapped in start and end.
            return GetCountryDayOfWeekString(year, month, day, start, end);
        }

        /// <summary>
        /// Formats dt with the given pattern under the culture of weekdayCulture, so month and day
        /// names, and the "/" and ":" separators, follow that culture. None and any unlisted value
        /// fall back to ja-JP.
        /// </summary>
        public static string GetCountryDayString(DateTime dt, Language weekdayCulture, string pattern)
        {
            // Overwritten below. The empty start value is never returned, because every switch
            // branch assigns a culture before the formatting call.
            string retStr = "";

            // A new CultureInfo is built on every call rather than cached. When the named culture
            // is the current user culture, the constructor also applies that user's overridden
            // settings, so separators can differ from the culture's built-in defaults.
            System.Globalization.CultureInfo culture = null;
            // The switch uses the parameter, not the WeekdayCulture property. GetCountryYmdString
            // passes the property in, so in User format the user pattern's names and separators
            // all come from that one culture.
            switch (weekdayCulture)
            {
                case Language.Jp:
                    // ja-JP formats with the Gregorian calendar by default, so "yyyy" prints the
                    // Western year.
                    culture = new System.Globalization.CultureInfo("ja-JP");
                    break;
                case Language.Eng:
                    // en-US uses "/" as its date separator, so a slash in the pattern stays a
                    // slash, and "ddd" gives names such as "Fri".
                    culture = new System.Globalization.CultureInfo("en-US");
                    break;
                case Language.Italian:
                    // "it" and "pt" are neutral cultures. Their formatting data is taken from the
                    // framework's default region for that language.
                    culture = new System.Globalization.CultureInfo("it");
                    break;
                case Language.Kor:
                    culture = new System.Globalization.CultureInfo("ko-KR");
                    break;
                case Language.Portuguese:
                    culture = new System.Globalization.CultureInfo("pt");
                    break;
                case Language.Spanish:
                    // A specific culture, unlike the neutral "it" and "pt" chosen for Italian and
                    // Portuguese.
                    culture = new System.Globalization.CultureInfo("es-ES");
                    break;
                default:
                    // Covers None and any integer cast to Language that is not one of the named
                    // members.
                    culture = new System.Globalization.CultureInfo("ja-JP");
                    break;

            }

            // In a custom pattern, "/" is replaced by the culture's date separator. The same
            // pattern can therefore print different separators for different languages.
            retStr = dt.ToString(pattern, culture);

            // A bad custom pattern, such as one with an unclosed quote, throws FormatException at
            // the ToString call above. That exception is not caught in this method.
            return retStr;
        }


        /// <summary>
        /// Formats the current local time with the given pattern. No date parameter exists, so only
        /// DateTime.Now can be formatted here. The culture mapping matches GetCountryDayString.
        /// </summary>
        public static string GetCountryDayOfWeekString(Language weekdayCulture, string pattern)
        {
            // Unlike the DateTime overload of the same name, this one does not resolve the
            // language from Lang or YmdFormat. Its result is the same as
            // GetCountryDayString(DateTime.Now, weekdayCulture, pattern).
            string retStr = "";
            System.Globalization.CultureInfo culture = null;
            // Only the argument decides the culture. Lang, WeekdayCulture and YmdFormat are not
            // read, so the output does not change when the date settings change.
            switch (weekdayCulture)
            {
                case Language.Jp:
                    culture = new System.Globalization.CultureInfo("ja-JP");
                    break;
                case Language.Eng:
                    culture = new System.Globalization.CultureInfo("en-US");
                    break;
                case Language.Italian:
                    culture = new System.Globalization.CultureInfo("it");
                    break;
                case Language.Kor:
                    culture = new System.Globalization.CultureInfo("ko-KR");
                    break;

                case Language.Portuguese:
                    culture = new System.Globalization.CultureInfo("pt");
                    break;
                case Language.Spanish:
                    culture = new System.Globalization.CultureInfo("es-ES");
                    break;
                // None, and any unnamed integer value, fall back to ja-JP here as well.
                default:
                    culture = new System.Globalization.CultureInfo("ja-JP");
                    break;

            }

            // The whole pattern is applied, not only a weekday: "ddd" gives the abbreviated day
            // name, "dddd" the full one, and a date pattern gives a date. DateTime.Now is read
            // once, so every field in the output comes from the same instant.
            retStr = DateTime.Now.ToString(pattern, culture);

            // A null or empty pattern gives the culture's general date-and-time text, as in
            // GetCountryDayString.
            return retStr;
        }

        /// <summary>
        /// Returns the abbreviated weekday name, wrapped in start and end. The language comes from
        /// Lang, unless the User format is active and WeekdayCulture is set.
        /// </summary>
        public static string GetCountryDayOfWeekString(DateTime dt, string start="", string end="")
        {
            // The start value is only a placeholder; the concatenation below always replaces it.
            string retStr = "";

            System.Globalization.CultureInfo culture = null;
            // Starts from Lang, which may still be None if the configuration had no language. None
            // then reaches the default branch and gives ja-JP names.
            Language weekdayLanguage = Lang;

            // WeekdayCulture is ignored in Country format, so weekday names always follow the
            // interface language there.
            if (YmdFormat == DateFormat.User)
            {
                // In User format a WeekdayCulture of None keeps Lang. For example, with Lang Eng
                // and WeekdayCulture None the weekday is English, and with WeekdayCulture Kor it
                // is Korean whatever Lang is.
                if (WeekdayCulture != Language.None)
                    weekdayLanguage = WeekdayCulture;
            }

            // Same culture mapping as GetCountryDayString, applied to the language resolved above
            // instead of to a parameter.
            switch (weekdayLanguage)
            {
                case Language.Jp:
                    culture = new System.Globalization.CultureInfo("ja-JP");
                    break;
                case Language.Eng:
                    culture = new System.Globalization.CultureInfo("en-US");
                    break;
                case Language.Italian:
                    culture = new System.Globalization.CultureInfo("it");
                    break;
                case Language.Kor:
                    culture = new System.Globalization.CultureInfo("ko-KR");
                    break;
                case Language.Portuguese:
                    culture = new System.Globalization.CultureInfo("pt");
                    break;
                case Language.Spanish:
                    culture = new System.Globalization.CultureInfo("es-ES");
                    break;
                default:
                    // Reached for None and for any value outside the named members, so those give
                    // Japanese weekday names.
                    culture = new System.Globalization.CultureInfo("ja-JP");
                    break;

            }

            // "ddd" is the culture's abbreviated day name. For example, en-US gives "Fri", so
            // start="(" and end=")" produce "(Fri)".
            retStr = start + dt.ToString("ddd", culture) + end;

            // A null start or end is concatenated as an empty string, so passing null has the same
            // effect as the defaults. start and end are added even when the day name is empty.
            return retStr;
        }

        /// <summary>
        /// 国別時系形式年月日
        /// </summary>
        /// <param name="year">西暦年</param>
        /// <param name="month">月</param>
        /// <param name="day">日</param>
        /// <returns>国別時系形式年月日の文字列</returns>
        public static string GetCountryYmdString(int year, int month, int day)
        {
            // Works like the int weekday overload: it builds a DateTime, formats it, and turns any
            // exception into the error text.
            DateTime t1;
            string retStr;
            try
            {
                // The same constructor ranges apply: year 1 to 9999, month 1 to 12, and a day that
                // exists in that month. For example, day 31 in a 30-day month throws.
                t1 = new DateTime(year, month, day);
                // The DateTime overload has no catch of its own, but its exceptions are caught
                // here. A user pattern with an unclosed quote makes DateTime.ToString throw
                // FormatException, and this overload then returns Parameter Error, while the
                // DateTime overload called directly would let it through.
                retStr = GetCountryYmdString(t1);
            }
            catch
            {
                // The same fixed English text as the weekday overloads; it is not passed through
                // GetWord.
                retStr = "Parameter Error";
            }

            // Either the formatted date for the active YmdFormat, or Parameter Error.
            return retStr;
        }



        /// <summary>
        /// 国別時系形式年月日
        /// </summary>
        /// <param name="yyyymmdd">西暦年月日</param>
        /// <returns>"yyyymmdd" 数字8桁のみのものだけ入力可能</returns>
        public static string GetCountryYmdString(string yyyymmdd)
        {
            // A null argument throws NullReferenceException here, because Length is read before
            // anything else. Only shorter non-null input is caught by this check.
            if(yyyymmdd.Length < 8)
            {
                // Short input returns before any Substring call, so Substring never sees a range
                // past the end of the string.
                return "Parameter Error";
            }

            // Same positional split as the weekday string overload: year at 0-3, month at 4-5, day
            // at 6-7.
            var syear = yyyymmdd.Substring(0, 4);
            var smonth = yyyymmdd.Substring(4, 2);
            // Anything after the eighth character is ignored, so trailing text does not make the
            // input invalid.
            var sday = yyyymmdd.Substring(6, 2);

            int year = 0;
            int month = 0;
            int day = 0;

            // TryParse stores 0 on failure, and the zero check below turns that into the error
            // text.
            int.TryParse(syear, out year);
            // Whitespace and a leading sign are accepted by the integer number style, so a month
            // of "-1" becomes -1 and passes the zero check. The DateTime constructor in the int
            // overload then rejects it.
            int.TryParse(smonth, out month);
            int.TryParse(sday, out day);

            // A "00" part parses to 0 and is rejected here together with non-numeric parts.
            if(year == 0 || month == 0 || day == 0)
            {
                // Returned without building a DateTime; range errors in numeric parts are left to
                // the int overload's catch.
                return "Parameter Error";
            }

            // This path goes through a DateTime built from the parts, so the output follows the
            // current YmdFormat exactly as in the DateTime overload.
            return GetCountryYmdString(year, month, day);

        }

        /// <summary>
        /// Same result as GetFullCountryYmdString. The date comes first, and the weekday is added
        /// only outside User format.
        /// </summary>
        public static string GetCountryFullYmdString(DateTime dt, string start="", string end="")
        {
            // Gives the same result as GetFullCountryYmdString, whichever of the two names a
            // caller uses.
            string retStr = GetCountryYmdString(dt);

            // In User format no weekday is added here, because the user pattern alone decides what
            // appears in the date text.
            if (YmdFormat != DateFormat.User)
                retStr += GetCountryDayOfWeekString(dt, start, end);

            // Country format gives date plus weekday, with the date in the current culture and the
            // weekday in Lang. User format gives only the user-pattern text.
            return retStr;    
        }

        /// <summary>
        /// Fixed pattern per interface language. None, and any value outside the enum, returns
        /// YmdFormatStr; this is how the User format gets its pattern.
        /// </summary>
        public static string GetCountryYmdFormatPattern(Language lang)
        {
            // Every branch replaces this value, including the default branch, which assigns
            // YmdFormatStr.
            string pattern="";
            // The switch uses the parameter, not Lang, so a caller can get another language's
            // pattern without changing the shared state.
            switch(lang)
            {
                case Language.Jp:
                    // Year first, with '/' separators. In Country format each '/' becomes the
                    // current culture's date separator when the date is formatted.
                    pattern = "yyyy/MM/dd";
                    break;
                case Language.Eng:
                    // Month first for English. For example, the third day of the twelfth month of
                    // a year formats as "12-03-" followed by the year.
                    pattern = "MM-dd-yyyy";
                    break;
                case Language.Italian:
                    // Day first. For example, day three of the twelfth month prints as "03/12/"
                    // followed by the year, with each '/' replaced by the formatting culture's
                    // separator.
                    pattern = "dd/MM/yyyy";
                    break;
                case Language.Kor:
                    // Korean uses the same year-first pattern as Japanese.
                    pattern = "yyyy/MM/dd";
                    break;
                case Language.Portuguese:
                    // Dots are literal in a custom date pattern, so day three of the twelfth month
                    // prints as "03.12." followed by the year under any culture.
                    pattern = "dd.MM.yyyy";
                    break;
                case Language.Spanish:
                    // Shares the literal-dot pattern with Portuguese.
                    pattern = "dd.MM.yyyy";
                    break;
                default:
                    // The user pattern is returned unchanged. Before Init has run, YmdFormatStr is
                    // still "", so a request with None then returns an empty pattern, which
                    // formats as the culture's general date and time.
                    pattern = YmdFormatStr;
                    break;
            }
            // The result is a .NET custom date pattern, meant for DateTime.ToString with some
            // culture.
            return pattern;
        }

        /// <summary>
        /// Picks the pattern for the active YmdFormat. If YmdFormat holds a value other than
        /// Country or User, the result is an empty string.
        /// </summary>
        public static string GetYmdFormatPattern()
        {
            // Stays empty when YmdFormat matches neither branch.
            string retStr = "";
            // Country. names the class itself, so these read the same static properties as the
            // unqualified names used elsewhere in the class.
            if(Country.YmdFormat == DateFormat.Country)
            {
                // A Lang still None is read as Jp, as GetWord does, so the Country pattern is used.
                retStr = GetCountryYmdFormatPattern(Country.Lang == Language.None ? Language.Jp : Country.Lang);
            }
            else if(Country.YmdFormat == DateFormat.User)
            {
                // Passing None deliberately selects the default branch, which returns
                // YmdFormatStr.
                retStr = GetCountryYmdFormatPattern(Language.None);
            }
            // Either a fixed per-language pattern, the user pattern, or an empty string.
            return retStr;
        }

        /// <summary>
        /// Country format is formatted with the thread's current culture, so the "/" in
        /// "yyyy/MM/dd" becomes the system date separator. User format is formatted with the
        /// WeekdayCulture culture instead, so names in the user pattern appear in that language.
        /// </summary>
        public static string GetCountryYmdString(DateTime dt)
        {
            // The start value is replaced in both branches below.
            string retStr = "";
            // The pattern is chosen first and is the same for both branches; only the culture used
            // to apply it differs.
            string pattern = GetYmdFormatPattern();


            // An unrecognised YmdFormat also takes this branch, carrying the empty pattern from
            // GetYmdFormatPattern.
            if (YmdFormat != DateFormat.User)
            {
                // An empty pattern (from an unknown YmdFormat) makes DateTime.ToString use the
                // culture's general format, which includes the time.
                retStr = dt.ToString(pattern);
            }
            else
            {
                // For example, with WeekdayCulture Eng and YmdFormatStr "yyyy/MM/dd (ddd)", a
                // Friday prints as the year, month and day joined by '/', followed by " (Fri)".
                // The names and separators come from en-US, not from the current culture.
                retStr = GetCountryDayString(dt, WeekdayCulture, pattern);    
            }

            // Any FormatException from a bad pattern is not caught in this method; only the int
            // and string overloads turn it into Parameter Error.
            return retStr;
        }

        /// <summary>
        /// 年月日
        /// </summary>
        public static string GetYmdString(int year, int month,int day)
        {
            // No try/catch here, unlike GetCountryYmdString(int, int, int), so an impossible month
            // or day throws ArgumentOutOfRangeException to the caller. The marker years pass the
            // constructor: year 22 gives the every-month text for that day, and year 33 gives the
            // month-end text whatever month and day are passed.
            return GetYmdString(new DateTime(year, month, day));
        }
        /// <summary>
        /// Years 1111, 22 and 33 act as markers and produce recurrence text instead of a date. They
        /// must be tested before the "&lt; 2000" check because all three are below 2000. Any other
        /// year below 2000 yields an empty string.
        /// </summary>
        public static string GetYmdString(DateTime dateTime)
        {
            // Year 1111 gives the every-year word plus month/day, for example the every-year word
            // + "12/03" + the day word. The "/" here follows the current culture's date separator.
            if (dateTime.Year == 1111)
                return GetWord("毎年") + dateTime.ToString("MM/dd") + GetWord("日");
            else if (dateTime.Year == 22)
                return GetWord("毎月") + dateTime.ToString("dd") + GetWord("日");
            else if (dateTime.Year == 33)
                return GetWord("毎月") + GetWord("月末");
            else if (dateTime.Year < 2000)
                return "";

            // Normal dates get the weekday in parentheses, but only in Country format, as in
            // GetCountryFullYmdString.
            return GetCountryFullYmdString(dateTime, "(", ")");

        }

        //日本語の場合はそのまま返す、それ以外は辞書を参照して各言語の語を返す
        public static string GetWord(string key)
        {
            // An empty dictionary means Init has not run yet. Calling it here also loads Lang and
            // the date settings from the configuration as a side effect.
            if (WordDic.Count == 0) Init();

            // In Japanese, the key is already the text to show, so no lookup happens. A key
            // missing from the table is never logged while Jp is active.
            if (Lang == Language.Jp) return key;

            // TryGetValue sets row to null when the key is absent, and the null check below
            // depends on that.
            string[] row;
            // Lookups use the default ordinal string comparison, so the key must match the table
            // exactly, including full-width punctuation, ideographic spaces and embedded "\r\n". A
            // null key throws ArgumentNullException here, although under Jp the same null would
            // have been returned before the lookup.
            WordDic.TryGetValue(key, out row);
            // An unknown key is logged and returned unchanged, so the Japanese text appears in the
            // interface instead of an exception.
            if (row == null)
            {
                // This runs on every call with an unknown key, so a screen that asks for the same
                // missing word repeatedly writes a log entry each time.
                Logger.LogWriteByFileName(Logger.__FILE__, Logger.__LINE__, "Not in the dictionary:({0})", key);
                // Returning the key gives the caller text in every case. A missing word appears in
                // Japanese while the surrounding text is translated.
                return key;
            }

            // None would be index 6, which is past the six columns, so it is read as Jp (column
            // 0). Any other value is used directly as the column index.
            return row[(int)(Lang == Language.None ? Language.Jp : Lang)];
        }
    }
}
