-- Stand-in for the Oracle built-ins that the application's SQL uses and PostgreSQL lacks.
-- Load it into the database once, before db/schema.sql.
create or replace function nvl(a anycompatible, b anycompatible) returns anycompatible
  language sql immutable as $$ select coalesce(a, b) $$;

create or replace function decode(e anycompatible, s anycompatible, r anycompatible, d anycompatible)
  returns anycompatible language sql immutable as $$ select case when e is not distinct from s then r else d end $$;

create or replace function last_day(d date) returns date
  language sql immutable as $$ select (date_trunc('month', d) + interval '1 month - 1 day')::date $$;

create or replace view user_tables as
  select upper(table_name::text) as table_name from information_schema.tables where table_schema = current_schema();
