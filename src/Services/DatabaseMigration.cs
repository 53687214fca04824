/*
 * Brings the tables of a target SQLite database in line with a source database. For each user
 * table in the source, a table missing from the target is created from the source's stored CREATE
 * statement and filled with all of the source's rows. A table that already exists in the target
 * only gets the columns it lacks. Columns present on both sides are never changed or dropped, and
 * tables that exist only in the target are left alone. SynchronizeDatabases opens both connections
 * once and passes them to every helper, and QuoteIdentifier quotes each table or column name that
 * is placed into SQL text.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace PU.Services
{
    public class DatabaseMigration
    {
        private class ColumnInfo
        {
            public string Name { get; set; }
            public string Type { get; set; }
            public bool NotNull { get; set; }
            public bool PrimaryKey { get; set; }
        }

        // Метод для полной синхронизации структур таблиц
        public static void SynchronizeDatabases(string sourceConnectionString, string targetConnectionString)
        {
            // Any error ends the whole run and goes to the caller, so the version is not raised and
            // the next start runs the upgrade again; tables handled before it keep their changes.
            try
            {
                // Both arguments are database file paths rather than full connection strings,
                // since each one is wrapped as "Data Source=..." here.
                using (var sourceConnection = new SQLiteConnection($"Data Source={sourceConnectionString}"))
                using (var targetConnection = new SQLiteConnection($"Data Source={targetConnectionString}"))
                {
                    sourceConnection.Open();
                    targetConnection.Open();

                    // Получаем все таблицы из эталонной БД
                    var sourceTables = GetTableNames(sourceConnection);

                    // Tables are handled one at a time in the order sqlite_master returns them.
                    foreach (var tableName in sourceTables)
                    {
                        // Пропускаем служебные таблицы SQLite
                        if (string.IsNullOrWhiteSpace(tableName) || tableName.StartsWith("sqlite_", StringComparison.OrdinalIgnoreCase))
                            continue;

                        // A new table receives the full structure and all its rows. An existing
                        // table keeps its rows as they are and can only gain columns.
                        if (!TableExists(targetConnection, tableName))
                        {
                            // Сначала создаем полную структуру таблицы
                            CreateTableCompletely(sourceConnection, targetConnection, tableName);
                        }
                        else
                        {
                            // Если таблица существует, синхронизируем её структуру
                            SynchronizeTableStructure(sourceConnection, targetConnection, tableName);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        // Полное создание таблицы со всеми столбцами и ограничениями
        private static void CreateTableCompletely(SQLiteConnection sourceConnection, SQLiteConnection targetConnection, string tableName)
        {
            // Создаем таблицу с полной структурой
            using (var createTableCmd = new SQLiteCommand(
                GetCreateTableSql(sourceConnection, tableName),
                targetConnection))
            {
                // The table is created before CopyTableData runs so that the INSERTs have a
                // destination. If the copy fails, that method drops the table again.
                createTableCmd.ExecuteNonQuery();
            }

            // Копируем данные
            CopyTableData(sourceConnection, targetConnection, tableName);
        }

        /// <summary>
        /// Columns are matched by ordinary case-sensitive string equality on their names.
        /// </summary>
        private static void SynchronizeTableStructure(SQLiteConnection sourceConnection, SQLiteConnection targetConnection, string tableName)
        {
            // Получаем информацию о столбцах
            var sourceColumns = GetTableColumns(sourceConnection, tableName);
            var targetColumns = GetTableColumns(targetConnection, tableName);

            // Проверяем отсутствующие столбцы
            foreach (var column in sourceColumns)
            {
                // Only missing columns are added. Differences in type, NOT NULL or key between
                // columns that exist on both sides are not reconciled.
                if (!targetColumns.Any(tc => tc.Name == column.Name))
                {
                    // Добавляем отсутствующий столбец
                    AddColumn(targetConnection, tableName, column);
                }
            }
        }

        /// <summary>
        /// Returns every table name in sqlite_master, including SQLite's own sqlite_ tables. The
        /// caller skips those.
        /// </summary>
        private static List<string> GetTableNames(SQLiteConnection connection)
        {
            var tableNames = new List<string>();
            using (var command = new SQLiteCommand(
                "SELECT name FROM sqlite_master WHERE type='table'",
                connection))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    tableNames.Add(reader["name"].ToString());
                }
            }
            return tableNames;
        }

        /// <summary>
        /// The name is bound as a parameter. EXISTS yields 0 or 1, which Convert.ToBoolean turns
        /// into false or true.
        /// </summary>
        private static bool TableExists(SQLiteConnection connection, string tableName)
        {
            using (var command = new SQLiteCommand(
                $"SELECT EXISTS (SELECT 1 FROM sqlite_master WHERE type='table' AND name=@tableName)",
                connection))
            {
                command.Parameters.AddWithValue("@tableName", tableName);
                return Convert.ToBoolean(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// Does the same as the first step of CreateTableCompletely, creating the table without
        /// copying any rows.
        /// </summary>
        private static void CreateTable(SQLiteConnection sourceConnection, SQLiteConnection targetConnection, string tableName)
        {
            using (var createTableCmd = new SQLiteCommand(
                GetCreateTableSql(sourceConnection, tableName),
                targetConnection))
            {
                createTableCmd.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Returns the CREATE TABLE text that SQLite stored for the table, so its constraints and
        /// defaults come along. Returns an empty string when the table is not found. Indexes and
        /// triggers are separate sqlite_master rows and are not included.
        /// </summary>
        private static string GetCreateTableSql(SQLiteConnection connection, string tableName)
        {
            using (var command = new SQLiteCommand(
                $"SELECT sql FROM sqlite_master WHERE type='table' AND name=@tableName",
                connection))
            {
                command.Parameters.AddWithValue("@tableName", tableName);
                return command.ExecuteScalar()?.ToString() ?? string.Empty;
            }
        }


        /// <summary>
        /// Unlike the other helpers, this method takes the target connection first and the source
        /// connection second.
        /// </summary>
        private static void SynchronizeTableColumns(
            SQLiteConnection targetConnection,
            SQLiteConnection sourceConnection,
            string tableName)
        {
            var sourceColumns = GetTableColumns(sourceConnection, tableName);
            var targetColumns = GetTableColumns(targetConnection, tableName);

            // Добавление отсутствующих столбцов
            foreach (var column in sourceColumns)
            {
                if (!targetColumns.Any(tc => tc.Name == column.Name))
                {
                    AddColumn(targetConnection, tableName, column);
                }
            }
        }

        /// <summary>
        /// Wraps the name in double quotes and doubles any quote inside it, so my"col becomes
        /// "my""col". A null name becomes "".
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "\"" + (name ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        private static List<ColumnInfo> GetTableColumns(SQLiteConnection connection, string tableName)
        {
            var columns = new List<ColumnInfo>();
            // The table name is an identifier and not a value, so it goes into the text in quoted
            // form instead of as a bound parameter.
            using (var command = new SQLiteCommand(
                $"PRAGMA table_info({QuoteIdentifier(tableName)})",
                connection))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    columns.Add(new ColumnInfo
                    {
                        Name = reader["name"].ToString(),
                        Type = reader["type"].ToString(),
                        NotNull = reader["notnull"].ToString() == "1",
                        PrimaryKey = reader["pk"].ToString() == "1"
                    });
                }
            }
            return columns;
        }

        private static void AddColumn(SQLiteConnection connection, string tableName, ColumnInfo column)
        {
            // The new column gets the source column's name and its declared type as written, plus
            // NOT NULL when that flag is set.
            string sql = $"ALTER TABLE {QuoteIdentifier(tableName)} ADD COLUMN {QuoteIdentifier(column.Name)} {column.Type}";
            if (column.NotNull) sql += " NOT NULL";

            using (var command = new SQLiteCommand(sql, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        // Копирование содержимого таблиц
        private static void CopyTableData(SQLiteConnection sourceConnection, SQLiteConnection targetConnection, string tableName)
        {
            // Columns are read from the source and reused for both the SELECT and the INSERT, so
            // values line up by name. The target table was just built from the same CREATE text.
            try
            {
                // Получаем список всех столбцов таблицы
                var columns = GetTableColumns(sourceConnection, tableName)
                    .Select(c => c.Name)
                    .ToList();

                // Формируем SQL-запрос для выборки данных
                var selectSql = $"SELECT {string.Join(", ", columns.Select(QuoteIdentifier))} FROM {QuoteIdentifier(tableName)}";

                // Начинаем транзакцию для целевой базы
                using (var transaction = targetConnection.BeginTransaction())
                {
                    // All rows go into one transaction on the target, so they are committed
                    // together or rolled back together.
                    try
                    {
                        // Выполняем запрос на выборку данных из исходной базы
                        using (var selectCommand = new SQLiteCommand(selectSql, sourceConnection))
                        using (var reader = selectCommand.ExecuteReader())
                        {
                            // Формируем SQL-выражение для вставки, используя параметры
                            var insertSql = $"INSERT INTO {QuoteIdentifier(tableName)} ({string.Join(", ", columns.Select(QuoteIdentifier))}) " +
                                            $"VALUES ({string.Join(", ", columns.Select(c => "@" + c))})";

                            // A new parameterised INSERT is built for each source row. Its
                            // parameter names are "@" followed by the raw column name.
                            while (reader.Read())
                            {
                                // Создаем новую SQL-команду для каждой строки
                                using (var insertCommand = new SQLiteCommand(insertSql, targetConnection))
                                {
                                    // Добавляем параметры для всех столбцов
                                    foreach (var column in columns)
                                    {
                                        // Each value is passed on exactly as the reader returns
                                        // it, with no conversion.
                                        insertCommand.Parameters.AddWithValue("@" + column, reader[column]);
                                    }

                                    // Выполняем вставку
                                    insertCommand.ExecuteNonQuery();
                                }
                            }
                        }

                        // Подтверждаем транзакцию
                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        // Откатываем транзакцию в случае ошибки
                        transaction.Rollback();
                        // Rethrowing hands the error to the outer catch, which drops the table.
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                // This outer catch also receives errors raised before the transaction starts, such
                // as a failure while reading the column list.
                Console.WriteLine($"Ошибка при копировании данных таблицы {tableName}: {ex.Message}");
                // The table was created by this run and is empty, so it is removed and the error
                // ends the run: the version stays old and the next start creates and fills it again.
                using (var dropCommand = new SQLiteCommand($"DROP TABLE IF EXISTS {QuoteIdentifier(tableName)}", targetConnection))
                {
                    dropCommand.ExecuteNonQuery();
                }
                throw;
            }
        }
    }
}
